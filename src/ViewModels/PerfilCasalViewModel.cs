/*
 * Backs a couple-profile screen that switches between the signed-in user's own profile, the
 * partner's profile and a combined couple view. LoadCasal reads the couple from the app user
 * context and orders the two members so that Pessoa1 is the one whose identity id matches the
 * signed-in user. SetDefaultPessoa then fills the bound display properties for the user's own
 * view. TrocaVisualizacaoPerfil later rewrites those same properties for whichever view is picked.
 * UpdatePhoto uploads a picture for the current view, so LoadCasal must run first because every
 * path reads Pessoa1, Pessoa2 or CasalSelecionado; exceptions are reported to Sentry rather than
 * thrown.
 */
using Melnolix.Domain.Dtos;
using Melnolix.Provider;
using Melnolix.Services;
using Melnolix.Services.Interfaces;
using System.Runtime.CompilerServices;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Devices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Melnolix.Domain.Enums;
using System.Globalization;
using CommunityToolkit.Maui.Core;
using Sentry;

namespace Melnolix.ViewModels
{
    public partial class PerfilCasalViewModel : BaseViewModel
    {
        #region Variaveis
        /// <summary>
        /// After LoadCasal, the couple member treated as the signed-in user; Pessoa2 is the other
        /// member and is null when no partner is linked.
        /// </summary>
        [ObservableProperty]
        private Pessoa pessoa1;

        [ObservableProperty]
        private Pessoa pessoa2;

        /// <summary>
        /// Points at Pessoa1 or Pessoa2 in the individual views and is set to null in the combined
        /// view.
        /// </summary>
        [ObservableProperty]
        private Pessoa pessoaSelecionada;

        [ObservableProperty]
        private string textoBotaoParceiro;

        [ObservableProperty]
        private TipoPerfil tipoPerfil;

        [ObservableProperty]
        private string urlFotoSelecionada;

        [ObservableProperty]
        private string nomeExibicao;

        private ICasalService _casalService;

        [ObservableProperty]
        private string dataAniversarioCasal;
        [ObservableProperty]
        private string textosJuntosHaTantoTempo;
        /// <summary>
        /// Set by LoadCasal; the combined view reads its couple photo, and UpdatePhoto writes a new
        /// local photo path into it.
        /// </summary>
        private Casal CasalSelecionado;
        [ObservableProperty]
        private bool mostraWishList;
        [ObservableProperty]
        private bool mostraMensagemSemConexao;
        [ObservableProperty]
        private bool desabilitaBotoesDoCasal;
        [ObservableProperty]
        private List<string> atividadesTempoLivre;
        private readonly IDialogService _dialog;
        private readonly IToastService _toastService;
        /// <summary>
        /// Raised after a successful upload, with the local file path that was chosen.
        /// </summary>
        public event EventHandler<string> OnFotoPerfilAlterada;

        [ObservableProperty]
        private string linguagemDoAmor;

        #endregion Variaveis

        #region Construtor
        public PerfilCasalViewModel(ICasalService service, IDialogService dialog, IToastService toastService)
        {
            _casalService = service;
            _dialog = dialog;
            _toastService = toastService;
            // True when the context, the couple or its second member is missing; it is computed
            // only here, so linking a partner later does not change it.
            DesabilitaBotoesDoCasal = App.GetUserContext()?.Casal?.Pessoa2 == null;
        }

        #endregion Construtor

        #region Metodos
        [RelayCommand]
        private void TrocaVisualizacaoPerfil(TipoPerfil novaVisualizacao)
        {
            try
            {
                // Without a partner the method shows the no-connection message and returns before
                // touching any other property; a missing context throws here and ends in the
                // catch.
                if (App.GetUserContext().Casal.Pessoa2 == null)
                {
                    MostraMensagemSemConexao = true;
                    return;
                }

                TipoPerfil = novaVisualizacao;
                // Names are lowercased before pt-BR title casing, so "ANA CLARA" yields "Ana" once
                // only the first word is kept.
                var textInfo = new CultureInfo("pt-BR", false).TextInfo;

                HapticFeedback.Perform(HapticFeedbackType.Click);
                TextoBotaoParceiro = "Meu Amor";
                switch (novaVisualizacao)
                {
                    case TipoPerfil.MeuPerfil:
                        LinguagemDoAmor = Pessoa1.LinguagemDoAmorPrimaria;
                        AtividadesTempoLivre = new List<string>(Pessoa1.Atividades);
                        MostraMensagemSemConexao = false;
                        NomeExibicao = textInfo.ToTitleCase(Pessoa1.Nome.Split(' ')[0].ToLower());
                        UrlFotoSelecionada = Pessoa1.UrlFotoPerfil;
                        PessoaSelecionada = Pessoa1;
                        DataAniversarioCasal = Pessoa1.DataNascimento.ToString("dd/MM/yyyy");
                        MostraWishList = true;
                        break;
                    case TipoPerfil.PerfilConjuge:
                        LinguagemDoAmor = Pessoa2.LinguagemDoAmorPrimaria;
                        AtividadesTempoLivre = new List<string>(Pessoa2.Atividades);
                        NomeExibicao = textInfo.ToTitleCase(Pessoa2.Nome.Split(' ')[0].ToLower());
                        UrlFotoSelecionada = Pessoa2.UrlFotoPerfil;
                        PessoaSelecionada = Pessoa2;
                        DataAniversarioCasal = Pessoa2.DataNascimento.ToString("dd/MM/yyyy");
                        MostraWishList = true;
                        break;
                    // Activities become only those both members list, and Intersect also removes
                    // duplicates: ["cinema","praia"] and ["praia","yoga"] give ["praia"].
                    // LinguagemDoAmor is not set here, so it keeps the previous view's value.
                    case TipoPerfil.NossoPerfil:
                        AtividadesTempoLivre = Pessoa1.Atividades.Intersect(Pessoa2.Atividades).ToList();
                        NomeExibicao = $"{textInfo.ToTitleCase(Pessoa1.Nome.Split(' ')[0].ToLower())} e {textInfo.ToTitleCase(Pessoa2.Nome.Split(' ')[0].ToLower())}";
                        UrlFotoSelecionada = CasalSelecionado.UrlFotoCasal;
                        DataAniversarioCasal = App.GetUserContext().Casal.DataInicioRelacionamento.HasValue ? App.GetUserContext().Casal.DataInicioRelacionamento.Value.ToString("dd/MM/yyyy") : "Não informado"; ;
                        PessoaSelecionada = null;
                        // The time-together text is only written in this case and is empty when no
                        // start date is stored.
                        TextosJuntosHaTantoTempo = App.GetUserContext().Casal.DataInicioRelacionamento.HasValue ? CalculateTimeTogether(App.GetUserContext().Casal.DataInicioRelacionamento.Value, DateTime.Now) : "";
                        MostraWishList = false;
                        break;
                    default:
                        break;
                }


            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }

        }

        [RelayCommand]
        private async Task LoadCasal()
        {
            try
            {
                CasalSelecionado = App.GetUserContext()?.Casal;
                // Decides which stored member is the current user, so the rest of the class can
                // treat Pessoa1 as "me" and Pessoa2 as the partner.
                var isPessoa1 = CasalSelecionado?.Pessoa1?.IdentityUserId == App.GetUserContext()?.User?.Id;
                Pessoa1 = isPessoa1 ? CasalSelecionado?.Pessoa1 : CasalSelecionado?.Pessoa2;
                Pessoa2 = isPessoa1 ? CasalSelecionado?.Pessoa2 : CasalSelecionado?.Pessoa1;
                // SetDefaultPessoa dereferences Pessoa1, so a couple without members fails inside
                // it and is reported there, not here.
                SetDefaultPessoa();
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        [RelayCommand]
        private async Task UpdatePhoto(string path)
        {
            try
            {
                // The whole file is read into memory and sent to the service as one Base64 string.
                byte[] fileBytes = await File.ReadAllBytesAsync(path);
                string fileBase64 = Convert.ToBase64String(fileBytes);

                // The combined view sends 3 with the couple id, and every other view sends 1 with
                // the user's own person id, including the partner view.
                var destino = TipoPerfil == TipoPerfil.NossoPerfil ? 3 : 1;
                var identificadorFoto = destino == 1 ? App.GetUserContext().User.PessoaId : App.GetUserContext().Casal.Id;
                var isUpdated = await _casalService.AtualizaFotoPerfil(identificadorFoto, fileBase64, destino);
                if (!isUpdated)
                {
                    await _toastService.ShowToastAsync("Erro ao tentar atualizar sua foto. Nossos desenvolvedores já estão sabendo.");
                    return;
                }
                
                // Only the own and combined views update their cached model; in the partner view
                // Pessoa2 keeps its old URL while the displayed photo still changes.
                if (TipoPerfil == TipoPerfil.MeuPerfil)
                {
                    Pessoa1.UrlFotoPerfil = path;
                } else if (TipoPerfil == TipoPerfil.NossoPerfil)
                {
                    CasalSelecionado.UrlFotoCasal = path;
                }

                
                UrlFotoSelecionada = path;
                OnFotoPerfilAlterada?.Invoke(this, path);
                await _toastService.ShowToastAsync("Sucesso! Sua foto será atualziada em breve");
            }
            catch (Exception ex)
            {
                // Any exception, including a failed file read, shows the same error toast as a
                // rejected upload.
                await _toastService.ShowToastAsync("Erro ao tentar atualizar sua foto. Nossos desenvolvedores já estão sabendo.");
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Resets the screen to the user's own profile and sets the no-connection flag from whether
        /// the couple has a second member.
        /// </summary>
        private void SetDefaultPessoa()
        {
            try
            {
                var textInfo = new CultureInfo("pt-BR", false).TextInfo;
                MostraMensagemSemConexao = App.GetUserContext().Casal.Pessoa2 == null;
                PessoaSelecionada = Pessoa1;
                MostraWishList = true;
                DataAniversarioCasal = PessoaSelecionada.DataNascimento.ToString("dd/MM/yyyy");
                LinguagemDoAmor = Pessoa1.LinguagemDoAmorPrimaria;
                NomeExibicao = textInfo.ToTitleCase(PessoaSelecionada.Nome.Split(' ')[0].ToLower());
                UrlFotoSelecionada = PessoaSelecionada.UrlFotoPerfil;
                TextoBotaoParceiro = "Meu Amor";
                TipoPerfil = TipoPerfil.MeuPerfil;
                AtividadesTempoLivre = new List<string>(Pessoa1.Atividades);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }

        }

        /// <summary>
        /// Counts whole years, months and days, borrowing days from the month before endDate. A
        /// start day that month lacks counts from its last day: 2020-01-31 to 2021-03-01 gives
        /// 1 year, 1 month and 1 day.
        /// </summary>
        private static string CalculateTimeTogether(DateTime startDate, DateTime endDate)
        {
            // A start date later than the end date yields an empty string instead of a negative
            // span.
            if (startDate > endDate)
            {
                Console.WriteLine("A data inicial não pode ser maior que a data final.");
                return "";
            }

            // The raw field differences can be negative and are corrected below by borrowing a
            // month, then a year.
            int years = endDate.Year - startDate.Year;
            int months = endDate.Month - startDate.Month;
            int days = endDate.Day - startDate.Day;

            if (days < 0)
            {
                months--;
                var previousMonth = endDate.AddMonths(-1);
                days += DateTime.DaysInMonth(previousMonth.Year, previousMonth.Month);
                // Borrowing can still leave days negative when the start day is past the length of
                // the month being borrowed; the count then restarts from the end date's day, as in
                // the Jan 31 example above.
                if (days < 0)
                    days = endDate.Day;
            }

            // Example: 2020-11-10 to 2021-02-15 gives years 1 and months -9, which becomes 0 years
            // and 3 months, with 5 days.
            if (months < 0)
            {
                years--;
                months += 12;
            }

            return $"Eles estão juntos há: {years} anos, {months} meses e {days} dias.";
        }

        /// <summary>
        /// Does nothing; the data is loaded through the LoadCasal command.
        /// </summary>
        public override Task Refresh()
        {
            return Task.CompletedTask;
        }

        #endregion Metodos
    }
}
