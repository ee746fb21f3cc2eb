/*
 * Loads a couple's calendar events through ICalendarioService, keeps them in Eventos and narrows
 * them to one month and year in EventosFiltrados for display. The month last chosen is kept in
 * _dataSelecionadaFiltro, so RemoveItem can rebuild the filtered list after it reloads. Creating
 * and removing events both end by calling LoadCalendario again. Each command sends any exception
 * to Sentry instead of letting it reach the view.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Melnolix.Domain.Dtos;
using Melnolix.Services;
using Melnolix.Services.Interfaces;

namespace Melnolix.ViewModels
{
    public partial class CalendarioViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised after every load that completes without an exception, including when the service
        /// reports failure and Eventos keeps its earlier contents.
        /// </summary>
        public event EventHandler OnCalendarioLoaded;
        private readonly ICalendarioService _calendarioService;
        private readonly IDialogService _dialog;

        [ObservableProperty]
        private List<CalendarioItem> eventos;

        [ObservableProperty]
        private List<CalendarioItem> eventosFiltrados;

        /// <summary>
        /// Set only by FiltraEvento and read by RemoveItem.
        /// </summary>
        private DateTime _dataSelecionadaFiltro;

        [ObservableProperty]
        private CalendarioItem novoCalendario = new CalendarioItem();
        public CalendarioViewModel(ICalendarioService calendarioService, IDialogService dialog)
        {
            _calendarioService = calendarioService;
            _dialog = dialog;
        }

        [RelayCommand]
        private async Task LoadCalendario()
        {
            try
            {
                IsBusy = true;

                // Reads the couple id from the current user context, so a context without a Casal
                // throws here; the exception goes only to Sentry and the page is no longer busy.
                var response = await _calendarioService.GetEventosCasal(App.GetUserContext().Casal.Id);

                if (response.IsSuccess)
                {
                    // A failed response leaves Eventos unchanged rather than clearing it.
                    Eventos = response.Result.ToList();
                }

                OnCalendarioLoaded?.Invoke(this, EventArgs.Empty);

                IsBusy = false;
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
                IsBusy = false;
            }
        }

        [RelayCommand]
        private async Task FiltraEvento(DateTime data)
        {
            try
            {
                // Stored before filtering so a later RemoveItem reuses the same month; for a date
                // in month 3, only events in month 3 of that same year are kept, whatever their
                // day.
                _dataSelecionadaFiltro = data;
                // Matches on month and year. Throws if Eventos has not been loaded yet.
                EventosFiltrados = Eventos.Where(a => a.DataDoEvento.Month == data.Month && a.DataDoEvento.Year == data.Year).ToList();
            }

            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        [RelayCommand]
        private async Task CriaNovoCalendario()
        {
            try
            {
                // Only the title is checked; when it is empty the message is set and nothing is
                // sent.
                if (String.IsNullOrEmpty(NovoCalendario.Titulo))
                {
                    ErrorMessage = "Preencha todos os campos";
                    return;
                }

                // Owner and couple ids are filled from the user context just before sending,
                // overwriting any values the form held.
                NovoCalendario.PessoaId = App.GetUserContext().User.PessoaId;
                NovoCalendario.CasalId = App.GetUserContext().Casal.Id;

                var response = await _calendarioService.CriaNovoEvento(NovoCalendario);

                if (!response.IsSuccess)
                {
                    // On failure NovoCalendario is kept, so the user can retry with the same
                    // input.
                    await _dialog.ShowAlertAsync("Aviso", "Erro ao tentar criar evento no seu calendário", "OK");
                    return;
                }

                // A fresh item clears the bound form for the next entry, then the reload brings
                // the new event into Eventos before navigating back one level.
                NovoCalendario = new CalendarioItem();
                ErrorMessage = "";

                await this.LoadCalendario();

                Shell.Current.GoToAsync("..");
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        [RelayCommand]
        private async Task RemoveItem(string? calendarioId)
        {
            try
            {
                var resp = await _dialog.ShowConfirmationAsync("Apagar", "Deseja realmente remover este registro?", "Sim", "Não");

                // Declining the confirmation returns before anything is removed or reloaded.
                if (!resp)
                {
                    return;
                }

                await _calendarioService.RemoveItem(calendarioId);

                await this.LoadCalendario();

                // The filtered list is rebuilt by hand because LoadCalendario refreshes only
                // Eventos. With no prior filter, the default DateTime gives month 1 of year 1.
                EventosFiltrados = Eventos.Where(a => a.DataDoEvento.Month == _dataSelecionadaFiltro.Month && a.DataDoEvento.Year == _dataSelecionadaFiltro.Year).ToList();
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
