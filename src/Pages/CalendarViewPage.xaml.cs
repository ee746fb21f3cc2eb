/*
 * Shows a calendar page that builds a date picker at construction, places it in a grid and sends
 * each picked date to the view model's filter command. Each navigation to the page asks the view
 * model to load, and its loaded event filters again by the picker's date.
 */
using Melnolix.ViewModels;
using Melnolix.SDK.UI;
using Sentry;

namespace Melnolix.Pages;

public partial class CalendarViewPage : ContentPage
{
    private readonly CalendarioViewModel _calendarioViewModel;
    private DatePickerView _calendario;

    public CalendarViewPage(CalendarioViewModel calendarioViewModel)
    {      
        InitializeComponent();
        BindingContext = _calendarioViewModel = calendarioViewModel;

        // If picker setup fails, the error goes to Sentry and is swallowed, so the page still
        // opens without a calendar.
        try
        {
            _calendario = new DatePickerView(DateTime.Now);
            _calendario.OnDateChanged += (sender, data) => _calendarioViewModel.FiltraEventoCommand.Execute(data);
            // Each load re-filters to the month the view shows.
            _calendarioViewModel.OnCalendarioLoaded += (o, e) => _calendarioViewModel.FiltraEventoCommand.Execute(_calendario.SelectedDate);
            GridCalendario.Children.Add(_calendario);
        }
        catch (Exception e)
        {
            SentrySdk.CaptureException(e);
        }
    }

    private async void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        await Shell.Current.GoToAsync($"CalendarioCriarRegistroPage");
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // The filter is not run here; the loaded handler hooked in the constructor runs it.
        _calendarioViewModel.LoadCalendarioCommand.Execute("");
    }
}
