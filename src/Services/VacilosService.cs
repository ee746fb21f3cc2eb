/*
 * Calls the REST API for a couple's slip-ups (vacilos) and compliments (elogios): listing,
 * creating, removing, resolving and asking for an explanation. Lists and creates return a
 * BaseResponse with StatusCode and ErrorMessage. Resolve returns a bool, explain returns an
 * ApiResponse or null, and removes return nothing. Every exception is sent to Sentry rather than
 * thrown. List calls clear the client's default headers, and some other calls set the token on
 * them, so header state carries from one call to the next on this client. Loading slip-ups also
 * refreshes a OneSignal tag.
 */
using Melnolix.Services.Rests;

namespace Melnolix.Services;

public class VacilosService : BaseService, IVacilosService
{
    /// <summary>
    /// The retry policy wraps the GET. A non-success status fills ErrorMessage and leaves Result
    /// null.
    /// </summary>
    public async Task<BaseResponse<List<Vacilo>?>> GetByCasalId(string casalId)
    {
        var response = new BaseResponse<List<Vacilo>?>();
        try
        {
            // Clearing first removes headers, such as a token, left on the client by an earlier
            // call.
            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();

            var httpResponse = await retryPolicy.ExecuteAsync(() => httpClient.GetAsync(
                $"api/vacilo/{casalId}"));
            response.StatusCode = httpResponse.StatusCode;
            if (httpResponse.IsSuccessStatusCode == false)
            {
                // The status name, such as "Unauthorized", is mapped to a friendly message.
                response.ErrorMessage = HttpStatusHandler.GetFriendlyMessage(httpResponse.StatusCode.ToString());
                return response;
            }

            var contentResult = await httpResponse.Content.ReadAsStringAsync();
            response.Result = JsonConvert.DeserializeObject<List<Vacilo>>(contentResult)!;
            // The tag is always written, as "True" when at least one item has Resolvido false and
            // as "False" otherwise. For example, two resolved items and one open item give "True".
            OneSignal.User.AddTag("has_vacilos_nao_resolvidos", response.Result.Any(a=>!a.Resolvido).ToString());
        }
        catch (Exception ex)
        {
            response.ErrorMessage = ex.Message;
            SentrySdk.CaptureException(ex);
        }

        return response;
    }

    /// <summary>
    /// Failures are only sent to Sentry, and the caller gets no result.
    /// </summary>
    public async Task RemoveVacilo(string vaciloId)
    {
        try
        {
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();
            var response = await httpClient.DeleteAsync($"api/vacilo/{vaciloId}");
            response.EnsureSuccessStatusCode();
            var content = await response.Content.ReadAsStringAsync();
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }

    /// <summary>
    /// No Authorization header is set in this method, so the POST carries whatever default headers
    /// the client holds. The body comes back parsed as an ApiResponse in Result.
    /// </summary>
    public async Task<BaseResponse<ApiResponse?>> CriaNovoVacilo(Vacilo vacilo)
    {
        var response = new BaseResponse<ApiResponse?>();
        try
        {
            var vaciloJson = JsonConvert.SerializeObject(vacilo);

            var content = new StringContent(vaciloJson, System.Text.Encoding.UTF8, "application/json");
            // The URL is absolute, built from App.GetApiUrl(). The retry policy may send the same
            // content object more than once.
            var httpResponse = await retryPolicy.ExecuteAsync(() => httpClient.PostAsync(App.GetApiUrl() + "/api/vacilo",
                content));
            response.StatusCode = httpResponse.StatusCode;
            if (httpResponse.IsSuccessStatusCode == false)
            {
                response.ErrorMessage = HttpStatusHandler.GetFriendlyMessage(httpResponse.StatusCode.ToString());
                return response;
            }
            var contentResult = await httpResponse.Content.ReadAsStringAsync();
            response.Result = JsonConvert.DeserializeObject<ApiResponse>(contentResult);
        }
        catch (Exception ex)
        {
            response.ErrorMessage = ex.Message;
            SentrySdk.CaptureException(ex);
        }

        return response;
    }

    /// <summary>
    /// True means the server answered with a 2xx status. Any other status or exception gives false.
    /// </summary>
    public async Task<bool> ResolveVacilo(string vaciloId)
    {
        try
        {
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();
            var httpResponse = await httpClient.GetAsync($"api/vacilos/{vaciloId}/resolver");
            httpResponse.EnsureSuccessStatusCode();
            return true;
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            return false;
        }
    }

    /// <summary>
    /// Null is returned on any failure. Otherwise the server's ApiResponse is passed on, and
    /// callers read Success and Message from it.
    /// </summary>
    public async Task<ApiResponse?> ExpliqueVacilo(string vaciloId)
    {
        try
        {
            // The timeout is set to two minutes on the client itself, so it also applies to later
            // requests through this client.
            httpClient.Timeout = new TimeSpan(0, 2, 0);

            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();
            var httpResponse = await httpClient.GetAsync($"api/vacilo/{vaciloId}/explique");
            httpResponse.EnsureSuccessStatusCode();

            var jsonString = await httpResponse.Content.ReadAsStringAsync();
            
            return JsonConvert.DeserializeObject<ApiResponse>(jsonString);
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            return null;
        }
    }
    
    #region ELOGIO

    /// <summary>
    /// This follows the same wrapper flow as GetByCasalId, but sets no OneSignal tag.
    /// </summary>
    public async Task<BaseResponse<List<Elogio>?>> GetElogiosByCasalId(string casalId)
    {
        var response = new BaseResponse<List<Elogio>?>();
        try
        {
            // Any leftover default headers are cleared before the token is set.
            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();

            var httpResponse = await retryPolicy.ExecuteAsync(() => httpClient.GetAsync(
                $"api/elogio/{casalId}"));
            response.StatusCode = httpResponse.StatusCode;
            if (httpResponse.IsSuccessStatusCode == false)
            {
                // On a failed status Result stays null, and the friendly text is taken from the
                // status name.
                response.ErrorMessage = HttpStatusHandler.GetFriendlyMessage(httpResponse.StatusCode.ToString());
                return response;
            }

            var contentResult = await httpResponse.Content.ReadAsStringAsync();
            response.Result = JsonConvert.DeserializeObject<List<Elogio>>(contentResult)!;
        }
        catch (Exception ex)
        {
            response.ErrorMessage = ex.Message;
            SentrySdk.CaptureException(ex);
        }

        return response;
    }

    /// <summary>
    /// As with RemoveVacilo, errors are only sent to Sentry.
    /// </summary>
    public async Task RemoveElogio(string elogioId)
    {
        try
        {
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();
            var response = await httpClient.DeleteAsync($"api/elogio/{elogioId}");
            response.EnsureSuccessStatusCode();
            var content = await response.Content.ReadAsStringAsync();
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }

    /// <summary>
    /// Posts a compliment to an absolute URL, as CriaNovoVacilo does.
    /// </summary>
    public async Task<BaseResponse<ApiResponse?>> CriaNovoElogio(Elogio elogio)
    {
        // The wrapper starts empty. StatusCode, ErrorMessage and Result are filled in as the steps
        // below succeed or fail.
        var response = new BaseResponse<ApiResponse?>();
        try
        {
            var elogioJson = JsonConvert.SerializeObject(elogio);

            var content = new StringContent(elogioJson, System.Text.Encoding.UTF8, "application/json");
            var httpResponse = await retryPolicy.ExecuteAsync(() => httpClient.PostAsync(App.GetApiUrl() + "/api/elogio",
                content));
            // StatusCode is kept even when the status is not a success.
            response.StatusCode = httpResponse.StatusCode;
            if (httpResponse.IsSuccessStatusCode == false)
            {
                response.ErrorMessage = HttpStatusHandler.GetFriendlyMessage(httpResponse.StatusCode.ToString());
                return response;
            }
            var contentResult = await httpResponse.Content.ReadAsStringAsync();
            response.Result = JsonConvert.DeserializeObject<ApiResponse>(contentResult);
        }
        catch (Exception ex)
        {
            response.ErrorMessage = ex.Message;
            SentrySdk.CaptureException(ex);
        }

        return response;
    }
    #endregion
}
