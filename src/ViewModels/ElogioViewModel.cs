/*
 * Lists, creates and removes Elogio records for the current couple through IVacilosService,
 * exposing the list as Elogios and the form being filled as NovoElogio. Creating and removing both
 * end by calling CarregaElogios, so the list is fetched again from the service afterwards. Errors
 * from any command are sent to Sentry.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Melnolix.Domain.Dtos;
using Melnolix.Services.Interfaces;
using Melnolix.Services.Rests;

namespace Melnolix.ViewModels
{
    public partial class ElogioViewModel : BaseViewModel
    {

        [ObservableProperty]
        private List<Elogio> elogios;


        private readonly IVacilosService _service;
        private readonly IDialogService _dialogService;

        [ObservableProperty]
        private Elogio novoElogio;

        public ElogioViewModel(IVacilosService service, IDialogService dialogService)
        {
            _service = service;
            _dialogService = dialogService;
            // Set in the constructor so the form has an item to bind to from the start.
            novoElogio = new Elogio();
        }

        [RelayCommand]
        private async Task RemoveElogio(string elogioId)
        {
            try
            {
                var resp = await _dialogService.ShowConfirmationAsync("Apagar", "Deseja realmente remover este vacilo?", "Sim", "Não");

                if (!resp)
                {
                    return;
                }

                await _service.RemoveElogio(elogioId);

                await this.CarregaElogios();
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        [RelayCommand]
        private async Task CarregaElogios()
        {
            // IsBusy is set outside the try and cleared after the catch, so it is reset whether
            // the fetch succeeds, fails or throws.
            IsBusy = true;
            try
            {
                var response = await _service.GetElogiosByCasalId(App.GetUserContext().Casal.Id);

                if (response.IsSuccess)
                {
                    // The result is assigned as returned, and a failed response keeps the previous
                    // list.
                    Elogios = response.Result;
                }
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }

            IsBusy = false;
        }

        [RelayCommand]
        private async Task CriarNovoElogio()
        {
            try
            {
                // Ids are filled before validation, so they stay on NovoElogio even when the check
                // below stops the command; the destination is the user's Pessoa2Id.
                NovoElogio.PessoaIdOrigem = App.GetUserContext().User.PessoaId;
                NovoElogio.PessoaIdDestino = App.GetUserContext().User.Pessoa2Id;
                NovoElogio.CasalId = App.GetUserContext().Casal.Id;

                if (String.IsNullOrEmpty(NovoElogio.Titulo) || String.IsNullOrEmpty(NovoElogio.Descricao))
                {
                    ErrorMessage = "Preencha todos os campos";
                    return;
                }

                var response = await _service.CriaNovoElogio(NovoElogio);

                if (!response.IsSuccess)
                {
                    // The service's own error text is shown and the form is kept for another
                    // attempt.
                    ErrorMessage = response.ErrorMessage;
                    return;
                }
                NovoElogio = new Elogio();
                ErrorMessage = "";

                await CarregaElogios();

                await Shell.Current.GoToAsync("..");
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        public override Task Refresh()
        {
            return Task.CompletedTask;
        }
    }
}
