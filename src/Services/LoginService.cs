/*
 * Client for the authentication and user endpoints: login, registration, token refresh, email
 * confirmation, user info and the "me" profile. Absolute URLs are built from App.GetApiUrl(). The
 * private helpers PostAsync and GetAsync set authorization on the client's default headers, send,
 * and deserialize with Newtonsoft.Json. On any exception they report to Sentry and return
 * default(T), so their callers see null or false. LoginAsync and GetUserMe instead go through the
 * retry policy and return a BaseResponse with the status and a message.
 */
using System;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Text;
using Melnolix.Domain.Dtos;
using Sentry;
using Melnolix.Services.Base;
using Melnolix.Services.Interfaces;

namespace Melnolix.Services;

public class LoginService : BaseService, ILoginService
{
    public async Task<BaseResponse<AuthResponse>> LoginAsync(LoginModel model)
    {
        BaseResponse<AuthResponse> response = new();

        try
        {
            var jsonString = JsonConvert.SerializeObject(model);
            var content = new StringContent(jsonString, Encoding.UTF8, "application/json");

            // No Authorization header is set here; whatever defaults the client already holds are
            // sent with the login.
            var httpResponse = await retryPolicy.ExecuteAsync(() =>
            {
                return httpClient.PostAsync($"{App.GetApiUrl()}/auth/login", content);
            });

            response.StatusCode = httpResponse.StatusCode;

            if (!httpResponse.IsSuccessStatusCode)
            {
                var errorContent = await httpResponse.Content.ReadAsStringAsync();
                // Messages are chosen here rather than by HttpStatusHandler. For example, 400
                // gives the account-activation hint and 500 gives "Erro HTTP:
                // InternalServerError".
                switch (httpResponse.StatusCode)
                {
                    case System.Net.HttpStatusCode.NotFound:
                        response.ErrorMessage = "Recurso não encontrado.";
                        break;
                    case System.Net.HttpStatusCode.Unauthorized:
                        response.ErrorMessage = "Usuário não autorizado.";
                        break;
                    case System.Net.HttpStatusCode.BadRequest:
                        response.ErrorMessage = "Erro ao tentar efetuar login. Verifique se sua conta está ativada.";
                        break;
                    default:
                        response.ErrorMessage = $"Erro HTTP: {httpResponse.StatusCode}";
                        break;
                }
                return response;
            }
            var responseContent = await httpResponse.Content.ReadAsStringAsync();
            response.Result = Newtonsoft.Json.JsonConvert.DeserializeObject<AuthResponse>(responseContent);
        }
        catch (Exception ex)
        {
            response.ErrorMessage = ex.Message;
            SentrySdk.CaptureException(ex);
        }

        return response;
    }

    private async Task<(System.Net.HttpStatusCode, T)> PostAsync<T>(string url, object data)
    {
        try
        {
            // The default headers are replaced only when an authorization is available; otherwise
            // the previous defaults stay in place.
            var authorization = GetAuthorization();
            if (authorization != null)
            {
                httpClient.DefaultRequestHeaders.Clear();
                httpClient.DefaultRequestHeaders.Authorization = authorization;
            }

            var jsonContent = new StringContent(
                Newtonsoft.Json.JsonConvert.SerializeObject(data),
                System.Text.Encoding.UTF8,
                "application/json"
            );

            var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = jsonContent
            };

            // There is no status check, so an error body is still deserialized into T; the status
            // travels back in the tuple.
            var response = await httpClient.SendAsync(request);
            var content = await response.Content.ReadAsStringAsync();
            // A body that is not valid JSON for T throws and ends in the catch, which returns (0,
            // default).
            return (response.StatusCode, Newtonsoft.Json.JsonConvert.DeserializeObject<T>(content));
        }
        catch (Exception ex)
        {
            // A null payload gets an extra info message before the same default result is
            // returned.
            if (data is null)
            {
                SentrySdk.CaptureMessage("O json de entrada no post é nulo", SentryLevel.Info);
                SentrySdk.CaptureException(ex);
                return default;
            }
            SentrySdk.CaptureMessage($"Erro no post da URL: {url}. Erro {ex.Message}", SentryLevel.Info);
            SentrySdk.CaptureException(ex);
            return default;
        }
    }

    private async Task<T> GetAsync<T>(string url)
    {
        try
        {
            // Unlike PostAsync, the defaults are not cleared, and Authorization is overwritten
            // even when GetAuthorization returns null.
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();

            var request = new HttpRequestMessage(HttpMethod.Get, url);
            var response = await httpClient.SendAsync(request);
            // Any non-2xx status throws here and yields default(T): null for reference types,
            // false for bool.
            response.EnsureSuccessStatusCode();
            var content = await response.Content.ReadAsStringAsync();

            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(content);
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            return default;
        }
    }

    // Outros métodos seguem o mesmo padrão
    public async Task<ApiResponse> RegisterAsync(PessoaRegistro model)
    {
        // The status is dropped, so the caller sees only the deserialized body, which is null when
        // the post threw.
        var (statusCode, result) = await PostAsync<ApiResponse>($"{App.GetApiUrl()}/users/register", model);
        return result;
    }

    public async Task<string[]> GetAtividadesTempoLivre()
    {
        return await GetAsync<string[]>($"{App.GetApiUrl()}/api/AtividadesTempoLivre");
    }

    public async Task<AuthResponse> RegisterAsync(RegisterModel model)
    {
        var (statusCode, result) = await PostAsync<AuthResponse>($"{App.GetApiUrl()}/auth/register", model);
        return result;
    }

    public async Task<AuthResponse> RefreshTokenAsync(RefreshTokenModel model)
    {
        // The result is null when the post throws; AuthService and LoginProfileRenewer both treat
        // that as a failed renewal.
        var (statusCode, result) = await PostAsync<AuthResponse>($"{App.GetApiUrl()}/auth/refresh", model);
        
        return result;
    }

    /// <summary>
    /// A false from the server and a failed request both come back as false.
    /// </summary>
    public async Task<bool> ConfirmEmailAsync(string userId, string token)
    {
        // The user id and token are escaped, so "+", "/" and "=" reach the server as they are.
        return await GetAsync<bool>($"{App.GetApiUrl()}/auth/confirmEmail?userId={Uri.EscapeDataString(userId)}&token={Uri.EscapeDataString(token)}");
    }

    public async Task<bool> ResendConfirmationEmailAsync(ResendConfirmationEmailModel model)
    {
        // A body that does not deserialize to bool throws inside PostAsync and comes back as
        // false.
        var (statusCode, result) = await PostAsync<bool>($"{App.GetApiUrl()}/auth/resendConfirmationEmail", model);
        return result;
    }

    public async Task<UserInfo> GetUserInfoAsync()
    {
        return await GetAsync<UserInfo>($"{App.GetApiUrl()}/auth/manage/info");
    }

    public async Task<bool> UpdateUserInfoAsync(UserInfo model)
    {
        var (statusCode, result) = await PostAsync<bool>($"{App.GetApiUrl()}/auth/manage/info", model);
        return result;
    }

    public async Task<BaseResponse<MeModel>> GetUserMe()
    {
        BaseResponse<MeModel> response = new();

        try
        {
            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();

            var httpResponse = await retryPolicy.ExecuteAsync(() =>
            {
                // The retry policy wraps only the send; reading and deserializing happen once,
                // afterwards.
                return httpClient.GetAsync($"{App.GetApiUrl()}/users/me");
            });


            response.StatusCode = httpResponse.StatusCode;

            if (!httpResponse.IsSuccessStatusCode)
            {
                response.ErrorMessage = HttpStatusHandler.GetFriendlyMessage(httpResponse.StatusCode.ToString());
                return response;
            }

            var content = await httpResponse.Content.ReadAsStringAsync();
            response.Result = Newtonsoft.Json.JsonConvert.DeserializeObject<MeModel>(content);
            // This is the success return; the final return is reached only through the catch.
            return response;

        }
        catch (Exception ex)
        {
            response.ErrorMessage = ex.Message;
            SentrySdk.CaptureException(ex);
        }

        return response;
    }
}
