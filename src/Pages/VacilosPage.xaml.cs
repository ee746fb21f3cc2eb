/*
 * Code-behind for a page listing Vacilo items: every navigation to the page queues a delayed
 * refresh through the view model, and taps navigate to a detail route carrying the tapped item or
 * to a creation route.
 */
using Melnolix.Domain.Dtos;
using Melnolix.ViewModels;
using Sentry;

namespace Melnolix.Pages;

public partial class VacilosPage
{
    private readonly VacilosViewModel _viewModel;
    private bool _jaCarregou;

    public VacilosPage(VacilosViewModel viewModel)
    {
        InitializeComponent();
        _viewModel = viewModel;
        BindingContext = _viewModel = viewModel;
    }
    
    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        // Runs the refresh on the dispatcher after a 300-microsecond delay, on each arrival at the
        // page.
        Dispatcher.DispatchDelayed(TimeSpan.FromMicroseconds(300),
            () =>
            {
                try
                {
                    _viewModel.RefreshVacilosCommand.Execute(string.Empty);
                }
                catch (Exception e)
                {
                    // Exceptions from the command are reported to Sentry instead of escaping the
                    // dispatcher callback.
                    SentrySdk.CaptureException(e);
                }
            });
    }

    private void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        HapticFeedback.Default.Perform(HapticFeedbackType.Click);

        // The tap parameter becomes null when it is not a Vacilo, and that null is still passed as
        // "VaciloSelecionado".
        var item = e.Parameter as Vacilo;
        Shell.Current.GoToAsync("vaciloDetalhePage",
            new ShellNavigationQueryParameters()
            {
                {"VaciloSelecionado", item},
            });
    }

    private async void NavegaNovoVacilo_Tapped(object sender, TappedEventArgs e)
    {
        HapticFeedback.Default.Perform(HapticFeedbackType.Click);
        await Shell.Current.GoToAsync("criarVaciloPage");
    }
}
