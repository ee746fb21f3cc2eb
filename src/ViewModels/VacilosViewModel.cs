/*
 * Loads a couple's grievances from the vacilos service and splits them into the three newest and
 * the older rest, then lets the user add, delete and resolve them. Each successful write goes
 * through the service and then reloads both lists through RefreshVacilos, so the lists reflect the
 * last fetch. Delete and resolve look the id up in the loaded lists, so RefreshVacilos must have
 * run first. The couple and person ids all come from App.GetUserContext().
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Melnolix.Domain.Dtos;
using Melnolix.Services.Interfaces;
using Melnolix.Services.Rests;

namespace Melnolix.ViewModels
{
    public partial class VacilosViewModel : BaseViewModel
    {
        readonly IVacilosService _vacilosService;
        readonly IDialogService _dialogService;

        /// <summary>
        /// The three newest grievances, filled only by RefreshVacilos.
        /// </summary>
        [ObservableProperty]
        private List<Melnolix.Domain.Dtos.Vacilo> vacilos;

        /// <summary>
        /// Everything after the first three, in the same order; it is empty when three or fewer
        /// exist.
        /// </summary>
        [ObservableProperty]
        private List<Melnolix.Domain.Dtos.Vacilo> vacilosAntigos;

        /// <summary>
        /// Draft bound to the creation form, replaced with a fresh instance after a successful
        /// save.
        /// </summary>
        [ObservableProperty]
        private Melnolix.Domain.Dtos.Vacilo novoVacilo;

        /// <summary>
        /// Set to true after a successful load and never set back to false here.
        /// </summary>
        [ObservableProperty]
        private bool loadingCompleted;

        public VacilosViewModel(IVacilosService vacilosService, IDialogService dialogService)
        {
            _vacilosService = vacilosService;
            _dialogService = dialogService;
            NovoVacilo = new Vacilo();
        }


        [RelayCommand]
        async Task RefreshVacilos()
        {
            try
            {
                IsBusy = true;
                var response = await _vacilosService.GetByCasalId(App.GetUserContext().Casal.Id);
                // Newest first by DataCadastro, and on equal dates unresolved ones come first
                // because a true !Resolvido sorts above false. With five results, the top three
                // land here and the next two in VacilosAntigos; with two results, both land here.
                Vacilos = response.Result.OrderByDescending(a => a.DataCadastro).ThenByDescending(a => !a.Resolvido).Take(3).ToList();
                VacilosAntigos = response.Result.OrderByDescending(a => a.DataCadastro).ThenByDescending(a => !a.Resolvido).Skip(3).ToList();
                LoadingCompleted = true;
                IsBusy = false;
            }
            catch (Exception ERR)
            {
                // A failed load only clears the busy flag and reports to Sentry, and both lists
                // keep their previous contents.
                IsBusy = false;
                Sentry.SentrySdk.CaptureException(ERR);
            }
        }

        [RelayCommand]
        async Task RemoveVacilos(string vaciloId)
        {
            try
            {

                // Only the person who recorded the grievance may delete it. Anyone else gets an
                // alert and nothing is removed. It can be in either list.
                if (Vacilos.Concat(VacilosAntigos).FirstOrDefault(a=>a.Id == vaciloId).PessoaIdOrigem != App.GetUserContext().User.PessoaId)
                {
                    await _dialogService.ShowAlertAsync("Não permitido", "Somente a pessoa quem criou, pode apagar.", "OK");
                    return;
                }

                // Ownership is checked before asking, so a non-owner never sees this confirmation.
                if (!await _dialogService.ShowConfirmationAsync("Apagar", "Deseja realmente remover este vacilo?", "Sim", "Não"))
                    return;

                await _vacilosService.RemoveVacilo(vaciloId);
                await RefreshVacilos();

            }
            catch (Exception ERR)
            {
                Sentry.SentrySdk.CaptureException(ERR);
            }
        }

        [RelayCommand]
        async Task CriarNovoVacilo()
        {
            try
            {
                // The ids are filled from the user context before validation, so they are already
                // set on the draft even when validation stops the save.
                NovoVacilo.PessoaIdOrigem = App.GetUserContext().User.PessoaId;
                NovoVacilo.PessoaIdDestino = App.GetUserContext().User.Pessoa2Id;
                NovoVacilo.CasalId = App.GetUserContext().Casal.Id;

                // ComoMeSenti must be positive, so zero or a negative value counts as unfilled.
                if (string.IsNullOrEmpty(NovoVacilo.Titulo) || string.IsNullOrEmpty(NovoVacilo.DescricaoVacilo) || NovoVacilo.ComoMeSenti <= 0)
                {
                    ErrorMessage = "Preencha todos os campos";
                    return;
                }

                var response =  await _vacilosService.CriaNovoVacilo(NovoVacilo);

                // A service failure keeps the draft as entered and shows the service's own
                // message.
                if (!response.IsSuccess)
                {
                    ErrorMessage = response.ErrorMessage;
                    return;
                }
                NovoVacilo = new Vacilo();
                ErrorMessage = "";
                await RefreshVacilos();
                await Shell.Current.GoToAsync("..");
            }
            catch (Exception ERR)
            {
                Sentry.SentrySdk.CaptureException(ERR);
            }
        }

        /// <summary>
        /// Concurrent runs are blocked, so a second tap while one is still pending does nothing.
        /// </summary>
        [RelayCommand(AllowConcurrentExecutions = false)]
        async Task ResolveVacilo(string vaciloId)
        {
            try
            {

                var todosVacilos = VacilosAntigos.Concat(Vacilos).ToList();

                if (todosVacilos.FirstOrDefault(a=>a.Id == vaciloId).Resolvido)
                {
                    await _dialogService.ShowAlertAsync("Aguas passadas!", "Este vacilo já foi resolvido.", "OK");
                    return;
                }

                if (!await _dialogService.ShowConfirmationAsync("Resolver", "Deseja resolver este vacilo?\n\nVocês realmente se entenderam sobre a questão?", "Sim", "Não"))
                    return;

                // A false result from the service leaves the lists untouched and shows a retry
                // message.
                if (!await _vacilosService.ResolveVacilo(vaciloId))
                {
                    ErrorMessage = "Erro ao tentar resolver este vacilo. Tente novamente mais tarde";
                    return;
                }
                NovoVacilo = new Vacilo();
                await RefreshVacilos();
                await Shell.Current.GoToAsync("..");

            }
            catch (Exception ERR)
            {
                Sentry.SentrySdk.CaptureException(ERR);
            }
        }

        /// <summary>
        /// Does nothing here, because loading happens through the generated RefreshVacilos command
        /// instead.
        /// </summary>
        public override Task Refresh()
        {
            return Task.CompletedTask;
        }

    }
}
