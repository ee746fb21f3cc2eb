/*
 * Code-behind for the login screen. It binds a LoginViewModel taken from ServicesProvider and
 * wires taps to registration, terms of use, password reset and password visibility. Each time the
 * page is navigated to, it checks the user session through IControleSessaoUsuario.
 */
using Melnolix.Provider;
using Melnolix.Services;
using Melnolix.Services.Interfaces;
using Melnolix.ViewModels;
using LoginViewModel = Melnolix.ViewModels.LoginViewModel;
using Melnolix.Push;

namespace Melnolix.Pages;

public partial class LoginPage : ContentPage
{
    private readonly IControleSessaoUsuario _controladorDeSessao;
    public LoginPage(Melnolix.ViewModels.LoginViewModel loginViewModel, ILoginService service, INavigationService navService,
        IPushService push, IControleSessaoUsuario controladorDeSessao)
    {
        InitializeComponent();
        _controladorDeSessao = controladorDeSessao;
        // The chained assignment replaces the injected view model argument with the instance
        // resolved from ServicesProvider, so that resolved instance becomes the binding context.
        BindingContext = loginViewModel = ServicesProvider.GetService<LoginViewModel>()!;
    }

    private async void btnRegistrar_OnClicked(object? sender, EventArgs e)
    {
         // Each tap pushes a new CadastroStep01Page onto the navigation stack.
         await Shell.Current.Navigation.PushAsync(new CadastroStep01Page());
    }

    private async void AbreTermosDeUso_OnTapped(object? sender, TappedEventArgs e)
    {
        // Shell resolves the name termosDeUsoPage from its route registrations.
        await Shell.Current.GoToAsync($"termosDeUsoPage");
    }


    private void TapGestureRecognizer_OnTapped(object? sender, TappedEventArgs e)
    {
        HapticFeedback.Perform(HapticFeedbackType.Click);
        // Flipping IsPassword toggles masking, and the tapped image then shows eye_icon while the
        // text is hidden and eye_icon_off while it is visible.
        txtSenha.IsPassword = !txtSenha.IsPassword;
        (sender as Image).Source = txtSenha.IsPassword ? "eye_icon" : "eye_icon_off";
    }

    private void lblEsqueciSenha_OnTapped(object? sender, TappedEventArgs e)
    {
        // The push is not awaited, so navigation errors are not observed here. Modal, as
        // NavegadorWebView closes itself with PopModalAsync.
        Shell.Current.Navigation.PushModalAsync(
            new NavegadorWebView("https://conta.example/Account/ForgotPassword"));
    }

    /// <summary>
    /// Each navigation to this page runs the base handling first and then awaits the session check.
    /// </summary>
    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);

        // Verificando a sessão do Usuário
        await _controladorDeSessao.ObtemSessaoUsuarioAsync();
    }
}
