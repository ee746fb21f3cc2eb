/*
 * Home page that binds to a view model taken from the service provider, runs its full refresh and
 * onboarding check on the first navigation only, and opens other pages through Shell routes on
 * taps.
 */
using CommunityToolkit.Maui.Views;
using Melnolix.Services;
using Melnolix.ViewModels;
using Melnolix.Provider;
using Melnolix.SDK.UI;

namespace Melnolix.Pages;

public partial class MainPage : ContentPage
{
    private readonly MainPageViewModel _viewModel;
    /// <summary>
    /// Set after the first OnNavigatedTo so returning to this page does not run the refresh and
    /// onboarding commands again.
    /// </summary>
    private bool _jaInicializado;

    public MainPage()
    {
        InitializeComponent();

        BindingContext = _viewModel = ServicesProvider.GetService<MainPageViewModel>();
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        if (!_jaInicializado)
        {
            // Refresh runs before the onboarding check.
            _viewModel.AtualizaTelaInicialCompletaCommand.Execute("");
            _viewModel.AbreOnboardingSeNecessarioCommand.Execute("");
            _jaInicializado = true;
        }
    }

    async void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        await Shell.Current.GoToAsync("conectarCasalPage");
    }

    async void OpenCaixinhaDoVacilo_Tapped(object sender, TappedEventArgs e)
    {
        // A click vibration confirms the tap before navigation starts.
        HapticFeedback.Perform(HapticFeedbackType.Click);

        await Shell.Current.GoToAsync($"{nameof(SelecionarVaciloOuElogioPage)}");
    }
}
