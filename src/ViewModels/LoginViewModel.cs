/*
 * Signs a user in. Login first requires the terms-of-use box, then runs in order: it calls
 * LoginAsync, stores the returned tokens, loads the profile with GetUserMe, saves it as the
 * session, marks the preference that skips login on later starts, reloads App.UsuarioLogado from
 * the stored session, registers the person for push and navigates to MainPage. A denied login
 * shows the response's error, a missing profile is only logged to Sentry, and any exception clears
 * the skip-login preference and shows a generic message. Refresh has nothing to reload.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Melnolix.Db;
using Melnolix.Domain.Dtos;
using Melnolix.Provider;
using Melnolix.Push;
using Melnolix.Services;
using Melnolix.Services.Interfaces;
using Newtonsoft.Json;
using Sentry;
using System;
using System.Threading.Tasks;

namespace Melnolix.ViewModels;

public partial class LoginViewModel : BaseViewModel
{
    private readonly INavigationService _navigationService;
    private readonly ILoginService _loginService;
    private readonly IPushService _pushService;
    private readonly IControleSessaoUsuario _controleSessaoUsuario;
    private readonly IPessoaRepository _pessoaRepository; 

    [ObservableProperty] private string email;
    [ObservableProperty] private string password;
    [ObservableProperty] private bool aceitouTermoDeUso;

    public LoginViewModel(ILoginService loginService,
        INavigationService navigationService,
        IControleSessaoUsuario controleSessaoUsuario,
        IPessoaRepository pessoaRepository,
        IPushService pushService) {
        _loginService = loginService;
        _navigationService = navigationService;
        _pushService = pushService;
        _pessoaRepository = pessoaRepository;
        _controleSessaoUsuario = controleSessaoUsuario;
    }
    
    /// <summary>
    /// With concurrent execution off, the generated command cannot execute while a login is still
    /// running, so repeated taps do not start parallel logins.
    /// </summary>
    [RelayCommand(AllowConcurrentExecutions = false)]
    private async Task Login() {
        try {
            // Consent is checked before any haptic, logging or network call, so without it nothing
            // is sent.
            if(!AceitouTermoDeUso) {
                await Application.Current.MainPage.DisplayAlert("Termos", "Aceite o termo de uso para continuar", "OK");
                return;
            }
            HapticFeedback.Perform(HapticFeedbackType.Click);
            SentrySdk.CaptureMessage($"Vai preparar o modelo de login", SentryLevel.Info);

            
            var loginModel = new LoginModel
            {
                Email = Email,
                Password = Password,
                TwoFactorCode = "1",
                TwoFactorRecoveryCode = "1"
            };
            
            
            // A denied response returns early with the server's message and stores no tokens.
            var loginResponse = await _loginService.LoginAsync(loginModel);
            if (!loginResponse.IsSuccess) {
                SentrySdk.CaptureMessage($"Login Negado para: {Email}", SentryLevel.Info);
                ErrorMessage = loginResponse.ErrorMessage;
                return;
            }
            
            var tokenService = ServicesProvider.GetService<TokenService>();
            await tokenService.SaveTokensAsync(
                loginResponse.Result.AccessToken, 
                loginResponse.Result.RefreshToken, 
                loginResponse.Result.ExpiresIn
            );
            
            // Clears the message left by an earlier denied attempt.
            ErrorMessage = "";
            var loggedUser = await _loginService.GetUserMe();
            
            // A null response and a null Result both fall to the else branch, which leaves the
            // user on this page with no message shown.
            if (loggedUser?.Result != null) {

                ConfiguraSentry(loggedUser.Result.User);
                
                await _controleSessaoUsuario.SalvaSessaoAsync(loggedUser.Result.User, loggedUser.Result.Casal);
                
                Preferences.Default.Set("pula_login", true);
                
                // The global user is read back from the session store, not taken from loggedUser
                // directly.
                App.UsuarioLogado = await _controleSessaoUsuario.ObtemSessaoUsuarioAsync();

                // Any exception from here on still reaches the catch, which removes the skip-login
                // flag set just above even though the session was already saved.
                await _pushService.RegisterUser(loggedUser.Result.User.PessoaId);
                
                Microsoft.Maui.Devices.HapticFeedback.Perform(HapticFeedbackType.Click);
                await Shell.Current.GoToAsync("MainPage");
            }
            else {
                SentrySdk.CaptureMessage($"Erro ao tentar obter pessoa {Email} Resultado {JsonConvert.SerializeObject(loggedUser)}", SentryLevel.Info);
            }
        }
        catch (Exception e) {
            // The failure is shown, and the next start does not skip login into a half-saved
            // session.
            SentrySdk.CaptureException(e);
            Preferences.Default.Remove("pula_login");
            ErrorMessage = "Ocorreu um erro inesperado. Por favor, tente novamente mais tarde.";
        }
    }

    /// <summary>
    /// Tags the Sentry scope so later events carry this user's email, id and person id.
    /// </summary>
    private void ConfiguraSentry(LoggedUser loggedUser) {
        SentrySdk.ConfigureScope((scope) => {   
            scope.SetTag("email", loggedUser.email);
            scope.SetTag("id", loggedUser.Id);
            scope.SetTag("pessoaId", loggedUser.PessoaId);
        });
    }

    /// <summary>
    /// Login holds no loaded data, so a refresh completes at once.
    /// </summary>
    public override Task Refresh() {
        return Task.CompletedTask;
    }
}
