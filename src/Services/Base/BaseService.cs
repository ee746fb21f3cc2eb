/*
 * Gives derived services an HttpClient set to the app's API base address, plus a combined Polly
 * policy through which they can send requests. The outer policy retries 401 responses up to twice.
 * Before each of those retries it tries to renew the login token and, on success, puts the new
 * bearer header on the shared client. If renewal fails on the second retry, it starts logging the
 * user out on the main thread. The inner policy retries network exceptions and other non-success
 * responses up to three times with growing waits.
 */
using Melnolix.Provider;
using Melnolix.Push;
using Melnolix.Services.Interfaces;
using Polly;
using Polly.Wrap;
using Sentry;
using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using static Melnolix.Services.TokenService;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;

namespace Melnolix.Services.Base
{
    public class BaseService : IBaseService
    {
        /// <summary>
        /// Authorization set on DefaultRequestHeaders applies to every later request sent through
        /// this instance's client.
        /// </summary>
        protected HttpClient httpClient;
        private IControleSessaoUsuario _controleSessaoUsuario;
        /// <summary>
        /// WrapAsync(outer, inner) runs the inner wait-and-retry inside each outer attempt, so one
        /// 401 attempt can itself send up to four requests. Inner waits are 2^attempt seconds: 2,
        /// 4, then 8.
        /// </summary>
        protected AsyncPolicyWrap<HttpResponseMessage> retryPolicy;
        public BaseService()
        {
            var httpClientFactory = ServicesProvider.GetService<IHttpClientFactory>();
            httpClient = httpClientFactory.CreateClient("httpMelnolix");


            // Política de retry específica para Unauthorized
            var unauthorizedRetryPolicy = Policy
                .HandleResult<HttpResponseMessage>(r => r.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                .RetryAsync(2, onRetryAsync: async (result, retryCount, context) =>
                {
                    try
                    {
                        SentrySdk.CaptureMessage("Renovando token via Polly!", SentryLevel.Info);
                        // A successful renewal returns early so the next attempt goes out with the
                        // renewed token; with two retries the request is sent at most three times
                        // for 401s.
                        if(await ServicesProvider.GetService<ILoginProfileRenewer>().Renew())
                        {
                            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();
                            SentrySdk.CaptureMessage(@"Token renovado com sucesso via resiliencia Polly", SentryLevel.Info);
                            return;
                        }
                        // A failed renewal on the first retry does nothing, so that retry goes out
                        // with the old header.
                        if (retryCount == 2)
                        {
                            // The logout is started but not awaited, and the third attempt is
                            // still sent afterwards.
                            ForcaLoginUsuario();
                        }
                       
                    }
                    catch (Exception ex)
                    {

                        // Renewal exceptions are logged and swallowed, so the retry still
                        // proceeds, and the forced logout is skipped for that retry.
                        SentrySdk.CaptureMessage("Entrou no Try/Catch do polly. Deve ser investigado a api de renovar token.", SentryLevel.Info);
                        SentrySdk.CaptureException(ex);
                    }
                });

            // Política de retry com espera exponencial para outras falhas
            var waitAndRetryPolicy = Policy
                .Handle<HttpRequestException>()
                .OrResult<HttpResponseMessage>(r => !r.IsSuccessStatusCode && r.StatusCode != System.Net.HttpStatusCode.Unauthorized)
                .WaitAndRetryAsync(
                    3,
                    retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)),
                    onRetry: (outcome, timespan, retryAttempt, context) =>
                    {
                        // Log da tentativa
                        SentrySdk.CaptureMessage($"Tentativa {retryAttempt} falhou. Tentando novamente em {timespan.Seconds} segundos.", SentryLevel.Info);

                    }
                );
            // Combine as políticas
            retryPolicy = Policy.WrapAsync(unauthorizedRetryPolicy, waitAndRetryPolicy);
            // The base address is assigned after the policies are built; neither policy reads it.
            httpClient.BaseAddress = new Uri(App.GetApiUrl());

        }
        /// <summary>
        /// Returns null when no token is stored; assigning that to the default headers removes the
        /// Authorization header.
        /// </summary>
        public AuthenticationHeaderValue GetAuthorization()
        {
            if (string.IsNullOrEmpty(App.GetToken()))
                return null;
            return new AuthenticationHeaderValue("Bearer", App.GetToken());
        }
        private void ForcaLoginUsuario()
        {
            // The returned task is not awaited, so this method returns before the logout finishes.
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    SentrySdk.CaptureMessage("Entrou no forçar loggout do usuário porque o token não foi renovado", SentryLevel.Info);
                    _controleSessaoUsuario = ServicesProvider.GetService<IControleSessaoUsuario>();
                    SecureStorage.Remove("email");
                    SecureStorage.Remove("pass");
                    // RemoveAll clears every stored entry, including the two removed just above.
                    SecureStorage.RemoveAll();
                    await ServicesProvider.GetService<IPushService>().Loggout();
                    await _controleSessaoUsuario.RemoveSessaoAsync();
                    Preferences.Default.Remove("pula_login", null);
                    // The cached service provider is cleared before navigation; the next lookup
                    // reads the app's provider again.
                    ServicesProvider.Reset();

                    // Navigation is not awaited, so the completion message can be logged before
                    // the pop finishes.
                    Shell.Current.Navigation.PopToRootAsync();
                    SentrySdk.CaptureMessage("Finalizou no forçar loggout do usuário porque o token não foi renovado", SentryLevel.Info);
                }
                catch (Exception ex)
                {
                    // An exception is logged and swallowed; steps after the failing one are not
                    // run.
                    SentrySdk.CaptureException(ex);
                }

            });

        }
    }

}
