/*
 * Links the app's signed-in user to the push-notification SDK. RegisterUser logs the given id in
 * and, when a session user exists, adds their email and name tags, reporting tag failures to
 * Sentry. Loggout ends the SDK session.
 */
using OneSignalSDK.DotNet;
using Microsoft.Maui.Controls;
using Sentry;

namespace Melnolix.Push
{
    public class PushService : IPushService
    {
        public async Task RegisterUser(string userId)
        {
            OneSignalSDK.DotNet.OneSignal.Login(userId);
            if (App.UsuarioLogado != null)
            {
                var email = App.UsuarioLogado.User.email;
                OneSignalSDK.DotNet.OneSignal.User.AddEmail(email);
                // Only the two tag calls are guarded here; an error from Login or AddEmail reaches
                // the caller instead of Sentry.
                try
                {
                    OneSignalSDK.DotNet.OneSignal.User.AddTag("first_name", App.UsuarioLogado?.Casal?.Pessoa1.Nome);
                    if (App.UsuarioLogado?.Casal?.Pessoa2 != null)
                    {
                        OneSignalSDK.DotNet.OneSignal.User.AddTag("couple_name", App.UsuarioLogado?.Casal?.Pessoa2?.Nome);
                    }

                }
                catch (Exception ex)
                {

                    SentrySdk.CaptureMessage("Erro ao tentar registrar o email do usuário", SentryLevel.Error);
                    SentrySdk.CaptureException(ex);
                }
            }
        }

        public Task Loggout()
        {
            OneSignalSDK.DotNet.OneSignal.Logout();
            return Task.CompletedTask;

        }
    }



}
