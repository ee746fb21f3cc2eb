/*
 * Backs the couple's goals screens: it lists the current couple's goals, creates goals and
 * entries, removes both, and loads a goal's reminder details. The couple and user come from
 * App.GetUserContext(), and all data goes through IMetasCasalService. After each create or delete,
 * Reload runs so that MetasDoCasal and IsEmpty match the service. Goal creation, entry creation
 * and goal removal then return one Shell level. IsBusy wraps the service calls, and caught
 * exceptions are sent to Sentry.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Melnolix.Domain.Dtos;
using Melnolix.Services;
using Melnolix.Services.Interfaces;
using Sentry;

namespace Melnolix.ViewModels;
public partial class MetasDoCasalViewModel : BaseViewModel
{
    /// <summary>
    /// This list is replaced only when Reload gets a successful result. A failed result leaves the
    /// previous list in place.
    /// </summary>
    [ObservableProperty]
    private List<MetasDoCasal> metasDoCasal;

    /// <summary>
    /// This flag is recomputed only in Reload, from the list just received.
    /// </summary>
    [ObservableProperty]
    private bool isEmpty;

    [ObservableProperty]
    private List<LancamentoStatus> statusLancamentos;

    /// <summary>
    /// This holds the form for a new goal. After a successful creation it is replaced with a fresh
    /// instance whose DataLimite is the current time.
    /// </summary>
    [ObservableProperty]
    private MetasDoCasal novaMetaDoCasal = new MetasDoCasal();

    [ObservableProperty]
    private LancamentoDto novoLancamento = new LancamentoDto();

    [ObservableProperty]
    private bool isDetalhesMetasCarregado;

    private readonly IMetasCasalService _metasService;
    private readonly IDialogService _dialog;

    /// <summary>
    /// This is a plain property, so setting it raises no change notification.
    /// </summary>
    public MetasDoCasal MetaSelecionada { get; set; }

    public MetasDoCasalViewModel(IMetasCasalService metasService, IDialogService dialog)
    {
        _metasService = metasService;
        _dialog = dialog;
    }

    /// <summary>
    /// The generated command will not start again while a run is pending. Direct calls such as
    /// await Reload() from other methods skip that guard.
    /// </summary>
    [RelayCommand(AllowConcurrentExecutions = false)]
    public async Task Reload()
    {
        try
        {
            IsBusy = true;

            var casalId = App.GetUserContext().Casal.Id;
            var resultado = await _metasService.GetByCasalId(casalId);
            // If the result is not a success, only IsBusy changes, and the list shown stays as it
            // was.
            if (resultado.IsSuccess)
            {
                MetasDoCasal = resultado.Result;

                IsEmpty = !MetasDoCasal.Any();
            }

            IsBusy = false;

        }
        catch (Exception ex)
        {
            IsBusy = false;
            SentrySdk.CaptureException(ex);
        }
    }

    [RelayCommand]
    private async  Task CriaNovaMetaCasal()
    {
        try
        {
            // The couple and person ids are filled in before IsValid runs, so validation sees
            // them.
            NovaMetaDoCasal.CasalId = App.GetUserContext().Casal.Id;
            NovaMetaDoCasal.PessoaId = App.GetUserContext().User.PessoaId;

            var valid = NovaMetaDoCasal.IsValid();
            if (!valid.IsValid)
            {
                ErrorMessage = valid.Message;
                await Application.Current.MainPage.DisplayAlert("Aviso", ErrorMessage, "OK");
                return;
            }

            var confirmaCriacao = await Application.Current.MainPage.DisplayAlert("Aviso", "Confirma a criação da meta?", "Sim", "Cancelar");
            if (!confirmaCriacao)
            {
                return;
            }

            
            IsBusy = true;
            var resultado = await _metasService.CriaNovaMeta(NovaMetaDoCasal);
            // A failed creation sets ErrorMessage but shows no alert, so the user stays on the
            // form.
            if (!resultado)
            {
                ErrorMessage = "Erro ao tentar criar sua meta";
                IsBusy = false;
                return;
            }

            IsBusy = false;

            NovaMetaDoCasal = new MetasDoCasal();
            NovaMetaDoCasal.DataLimite = DateTime.Now;
            ErrorMessage = "";


            // The list is reloaded before going back, so the previous page already shows the new
            // goal.
            await Reload();

            await Shell.Current.GoToAsync("..");
           
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            IsBusy = false;
            await _dialog.ShowAlertAsync("Aviso", "Aconteceu um erro ao tentar criar sua meta. Nossos desenvolvedores já estão sabendo. Lamentamos :(" + ex.Message, "OK");
        }
    }

    [RelayCommand]
    private async Task CriaNovoLancamento()
    {
        try
        {
            ErrorMessage = "";

            // An entry needs an observation and a positive value. For example, Valor 0 or -5 is
            // rejected, and so is an empty Observacao.
            if (string.IsNullOrEmpty(NovoLancamento.Observacao) ||
                NovoLancamento.Valor <= 0)
            {
                ErrorMessage = "Preenha todos os campos";
                return;
            }

            IsBusy = true;
            var resultado = await _metasService.CriaLancamentoMeta(NovoLancamento);
            if (!resultado)
            {
                ErrorMessage = "Erro ao tentar criar sua meta";
                IsBusy = false;
                return;
            }

            IsBusy = false;
            NovoLancamento = new LancamentoDto();
            await Reload();
            await Shell.Current.GoToAsync("..");
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            IsBusy = false;
            await _dialog.ShowAlertAsync("Aviso", "Aconteceu um erro ao tentar criar seu lançamento. Nossos desenvolvedores já estão sabendo. Lamentamos :(" + ex.Message, "OK");
        }

    }

    [RelayCommand]
    private async Task RemoveMeta(string id)
    {
        try
        {
            var confirmaRemocao = await _dialog.ShowConfirmationAsync("Remover a meta", "Deseja realmente apagar a meta selecionada?", "Sim", "Cancelar");
            if (!confirmaRemocao)
            {
                return;
            }

            IsBusy = true;

            var result = await _metasService.RemoveMeta(id);
            if (!result)
            {
                ErrorMessage = "Erro ao tentar remover sua meta";
                IsBusy = false;
                return;
            }

            // Goal removal reloads and navigates only when the service reports success.
            await Reload();

            await Shell.Current.GoToAsync("..");

            IsBusy = false;
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            IsBusy = false;
            await _dialog.ShowAlertAsync("Aviso", "Aconteceu um erro ao tentar remover sua meta. Nossos desenvolvedores já estão sabendo. Lamentamos :(" + ex.Message, "OK");
        }
    }

    [RelayCommand]
    private async Task CarregaDetalheMeta(string id)
    {
        // Lembretes da meta, um por intervalo de DiasLembrete, marcados quando houve lançamento.
        StatusLancamentos = await _metasService.GetDetalhesMeta(id);
        // This flag is only ever set to true here; it is set after the details arrive.
        IsDetalhesMetasCarregado = true;
    }

    [RelayCommand]
    private async Task DeleteLancamento(LancamentoDto lancamento)
    {
        try
        {
            if (!await _dialog.ShowConfirmationAsync("Remover", "Deseja realmente remover este lançamento?", "Sim", "Não"))
                return;

            // The service's return value is not checked. Reload runs whenever the call does not
            // throw.
            await _metasService.RemoveLancamento(lancamento.Id);
            await Reload();
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }

    /// <summary>
    /// A base-class refresh runs the same load as the Reload command.
    /// </summary>
    public override async Task Refresh()
    {
        await Reload();
    }
}
