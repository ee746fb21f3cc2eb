/*
 * Boots the app: resolves the session service, sets up OneSignal push and asks for permission,
 * builds the shell, routes to MainPage or LoginPage by a stored flag, and forces the light theme.
 * On start it loads the user session into a static field and registers that person for push,
 * reporting any failure to Sentry. Static helpers expose the user, the stored access token and the
 * API address.
 */
using Microsoft.Maui.Controls.PlatformConfiguration;
using Melnolix.Provider;
using Melnolix.Domain.Dtos;
using Melnolix.Services;
using Plugin.Maui.AppRating;
using Sentry;

namespace Melnolix;

public partial class App : Application
{
    /// <summary>
    /// Shared logged-in user; OnStart sets it only while it is still null, and GetUserContext
    /// returns it.
    /// </summary>
    public static MeModel UsuarioLogado;
    private readonly TokenService _tokenService;
    private readonly IControleSessaoUsuario _controleSessaoUsuario;
    private readonly Push.IPushService _pushService;

    public App()
    {
        InitializeComponent();

        _controleSessaoUsuario = ServicesProvider.GetService<IControleSessaoUsuario>();

        OneSignalSDK.DotNet.OneSignal.Debug.LogLevel = OneSignalSDK.DotNet.Core.Debug.LogLevel.ERROR;
        OneSignalSDK.DotNet.OneSignal.Initialize("YOUR_ONESIGNAL_APP_ID");

        // Display Push Notification prompt to ask the user for Push Notification permission
        OneSignalSDK.DotNet.OneSignal.Notifications.RequestPermissionAsync(enableAlert: true);

        MainPage = new AppShell();

        // The flag reads false when it was never stored, so a first launch goes to LoginPage.
        if (Preferences.Default.Get<bool>("pula_login", default))
        {
            ((Shell)MainPage).GoToAsync("MainPage");
        }
        else
        {
            ((Shell)MainPage).GoToAsync($"LoginPage");
        }

        #region Controle de Modo de Exibição Theme

        UserAppTheme = AppTheme.Light;

        #endregion
    }

    protected override async void OnStart()
    {
        try
        {
            var sessao = await ServicesProvider.GetService<IControleSessaoUsuario>()?.ObtemSessaoUsuarioAsync();
            UsuarioLogado ??= sessao;
            // A null session leaves UsuarioLogado null, so this line throws and the catch reports
            // it.
            await ServicesProvider.GetService<Push.IPushService>().RegisterUser(UsuarioLogado.User.PessoaId);
        }
        catch (Exception exc)
        {
            SentrySdk.CaptureMessage("Aconteceu um erro ao tentar direcionar o usuário para a Home. " + exc.Message, SentryLevel.Info);
            SentrySdk.CaptureException(exc);
        }
    }

    public static MeModel GetUserContext()
    {
        return UsuarioLogado;
    }

    public static string GetToken()
    {
        return SecureStorage.GetAsync("access_token").GetAwaiter().GetResult();
    }

    /// <summary>
    /// Endereço da API principal: a configuração MELNOLIX_API_URL, se houver.
    /// </summary>
    public static string GetApiUrl()
    {
        return Environment.GetEnvironmentVariable("MELNOLIX_API_URL") ?? "https://dsv-api.example";
    }
}
