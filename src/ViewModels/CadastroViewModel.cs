/*
 * Collects a multi-step sign-up form (credentials, birth and location data, photo path, love
 * language and leisure activities) and sends it through the login service. The constructor starts
 * a background load of activity names into AtividadesTempoLivre. UpdateTextosSelecionados joins
 * the selected activities into TextosSelecionados, so it has to run before Register for the
 * choices to be sent. Register builds a PessoaRegistro, validates it, submits it and reports the
 * outcome. After validation failure, server rejection or success it returns to the root page.
 * IsBusy is set while this runs.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Melnolix.Domain.Dtos;
using Melnolix.Domain.Enums;
using Melnolix.Pages;
using Melnolix.Pages.Cadastro;
using Melnolix.Services;
using Melnolix.Services.Interfaces;
using Sentry;
using System.Diagnostics.CodeAnalysis;

namespace Melnolix.ViewModels
{
    public partial class CadastroViewModel : BaseViewModel
    {
        [ObservableProperty] private int step;
        /// <summary>
        /// Starts empty and stays empty until the background load completes, or for good if that
        /// load fails.
        /// </summary>
        [ObservableProperty] private List<Atividade> atividadesTempoLivre = new();
        [ObservableProperty] private string textosSelecionados;
        #region Page 1
        [ObservableProperty] private string nome;
        [ObservableProperty] private string email;
        [ObservableProperty] private string password;
        [ObservableProperty] private string confirmPassword;
        #endregion

        #region Page 2
        [ObservableProperty] private DateTime dataNascimento;
        [ObservableProperty] private Genero genero;
        [ObservableProperty] private OrientacaoSexual orientacaoSexual;
        [ObservableProperty] private Estado estado;
        [ObservableProperty] private string cidade;
        #endregion

        #region Page 3
        [ObservableProperty]
        private string filePath = string.Empty;

        [ObservableProperty]
        private bool isImageChoosen;
        #endregion

        #region Page 4
        [ObservableProperty]
        private LinguagemAmor linguagemAmor;

        [ObservableProperty]
        private bool atividadesSelecionadas;
        #endregion

        [ObservableProperty] private string pin;
        #region
        private readonly ILoginService _loginService;
        private readonly IToastService _toastService;
        #endregion

        public event EventHandler OnErrorAoCriarConta;

        public CadastroViewModel(ILoginService loginService, IToastService toastService)
        {
            _loginService = loginService;
            _toastService = toastService;
            // Fire-and-forget: the constructor returns before the list arrives, and the returned
            // task is not awaited, so errors surface only through the catch inside the loader.
            Task.Run(LoadAtividadesTempoLivreFromApi);
        }

        private async Task LoadAtividadesTempoLivreFromApi()
        {
            try
            {
                var atividades = await _loginService.GetAtividadesTempoLivre();
                var lista = new List<Atividade>();

                foreach (var atividade in atividades)
                {
                    // Every activity starts unselected, so a fresh load discards any earlier
                    // choices.
                    lista.Add(new Atividade { Text = atividade, IsSelected = false });
                }
                // The new list is set on the UI thread, with a change notice, so a page already
                // bound shows every item.
                MainThread.BeginInvokeOnMainThread(() => AtividadesTempoLivre = lista);
            }
            catch (Exception e)
            {
                // A failed load is only reported to Sentry; the user sees no message and the
                // activity list stays empty.
                SentrySdk.CaptureException(e);
            }
        }

        /// <summary>
        /// The chosen value is later converted with GetDescription in Register and sent as the
        /// primary love language.
        /// </summary>
        [RelayCommand]
        async Task SelecionaLinguagemDoAmor(LinguagemAmor linguagemSelecionada)
        {
            LinguagemAmor = linguagemSelecionada;
        }

        [RelayCommand]
        async Task Register()
        {
            try
            {
                IsBusy = true;

                // Null strings become empty so validation sees "" rather than null. For example,
                // Cidade "Campinas" with an Estado named "SP" yields "Campinas/SP", while a null
                // Estado yields "Campinas/".
                var novaPessoa = new PessoaRegistro()
                {
                    Nome = Nome ?? "",
                    DataNascimento = DataNascimento,
                    Email = Email ?? "",
                    Celular = "",
                    Genero = Genero?.Nome ?? "",
                    Orientacao = OrientacaoSexual?.Nome ?? "",
                    CidadeEstado = Cidade + "/" + Estado?.Nome,
                    LinguagemDoAmorPrimaria = LinguagemAmor.GetDescription() ?? "",
                    Senha = Password ?? "",
                    ConfirmacaoDeSenha = ConfirmPassword ?? "",
                    AtividadesTempoLivre = TextosSelecionados ?? "",
                };

                // If validation fails, nothing is sent; the user is alerted and taken back to the
                // first page of the flow.
                if (!novaPessoa.ValidarRegistro(novaPessoa))
                {
                    await Application.Current!.MainPage!.DisplayAlert("Erro de validação",
                        "Existem campos importantes que não foram preenchidos. Vamos voltar e confirmar todos os campos.",
                        "OK");

                    await Shell.Current.Navigation.PopToRootAsync();
                    return;
                }

                var response = await _loginService.RegisterAsync(novaPessoa);

                // Cleared before any dialog opens so the busy indicator does not stay up behind
                // it; the finally block clears it again for the other paths.
                IsBusy = false;

                if (!response.Success)
                {
                    // The server's own message is shown first, followed by a prompt to review the
                    // data.
                    await Application.Current!.MainPage!.DisplayAlert("Ops!", response.Message + "\n\nVamos voltar e verificar todas informações novamente.",
                        "OK");

                    await Shell.Current.Navigation.PopToRootAsync();
                    return;
                }
                else
                {
                    // A successful registration shows only a toast, since the account still has to
                    // be activated by email.
                    await _toastService.ShowToastAsync("Sucesso! Verifique seu email para ativar sua conta.", ToastDuration.Short, 14);

                    await Shell.Current.Navigation.PopToRootAsync();
                }
            }
            catch (Exception ex)
            {
                // The user stays on the current page and can try again.
                SentrySdk.CaptureException(ex);
                await Application.Current!.MainPage!.DisplayAlert("Erro", "Ocorreu um erro inesperado. Por favor, tente novamente mais tarde.", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        public void UpdateTextosSelecionados()
        {
            // Concatena os textos das atividades selecionadas
            TextosSelecionados = string.Join(";", AtividadesTempoLivre.Where(a => a.IsSelected).Select(a => a.Text));
        }
        /// <summary>
        /// There is no data to reload here, so it returns a completed task at once.
        /// </summary>
        public override Task Refresh()
        {
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// One row of the activity checklist: Text is the name from the service, and IsSelected is the
    /// flag that UpdateTextosSelecionados filters on.
    /// </summary>
    public class Atividade
    {
        public string Text { get; set; }
        public bool IsSelected { get; set; }
    }
}
