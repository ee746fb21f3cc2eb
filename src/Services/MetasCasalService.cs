/*
 * Calls the REST API for a couple's goals and goal entries, using the shared httpClient,
 * retryPolicy and GetAuthorization from BaseService. Reads return a result wrapper, an empty list
 * or the parsed data. Writes return true or false. Every failure is sent to Sentry instead of
 * being thrown. The goal lookup also sets or removes a OneSignal user tag, depending on whether
 * any goals came back.
 */
namespace Melnolix.Services;

public class MetasCasalService : BaseService, IMetasCasalService
{
    /// <summary>
    /// Fills StatusCode, ErrorMessage and Result on one BaseResponse, so callers check ErrorMessage
    /// instead of catching exceptions.
    /// </summary>
    async public Task<BaseResponse<List<MetasDoCasal>>> GetByCasalId(string Id)
    {
        var response = new BaseResponse<List<MetasDoCasal>>();
        try
        {
            // Clearing the default headers first drops any header an earlier call left on the
            // client before this request's token is set.
            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();

            // The URL is absolute, built from App.GetApiUrl(). The retry policy runs the GET again
            // under whatever rules BaseService gives it.
            var  httpResponse = await retryPolicy.ExecuteAsync(() => httpClient.GetAsync(App.GetApiUrl() + "/api/metas/" + Id ));
            response.StatusCode=  httpResponse.StatusCode;
            if (httpResponse.IsSuccessStatusCode == false)
            {
                // The status enum name, such as "NotFound" for 404, is turned into a user-facing
                // text. Result is left unset on this path.
                response.ErrorMessage = HttpStatusHandler.GetFriendlyMessage(httpResponse.StatusCode.ToString());
                return response;
            }

            var contentResult = await httpResponse.Content.ReadAsStringAsync();
            response.Result = JsonConvert.DeserializeObject<List<MetasDoCasal>>(contentResult)!;
            // An empty list removes the has_metas tag instead of storing "False", so push
            // targeting only sees the tag while goals exist.
            if (response.Result.Any()) 
                OneSignal.User.AddTag("has_metas", "True");
            else
                OneSignal.User.RemoveTag("has_metas");

        }
        catch (Exception ex)
        {
            // A network, parse or tag failure ends here. StatusCode keeps whatever was set before
            // the throw.
            response.ErrorMessage = ex.Message;
            SentrySdk.CaptureException(ex);
        }
        return response;
    }

    async public Task<bool> CriaNovaMeta(MetasDoCasal meta)
    {
        try
        {
            StringContent content = new StringContent(JsonConvert.SerializeObject(meta), System.Text.Encoding.UTF8, "application/json");

            // The relative path is resolved against the client's BaseAddress. The token goes on
            // this request only, not on the client's default headers.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, "/api/metas")
            {
                Content = content
            };
            
            request.Headers.Authorization = GetAuthorization();
            var response = await httpClient.SendAsync(request);
            // A non-2xx status throws here and is turned into false by the catch.
            response.EnsureSuccessStatusCode();
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            return false;
        }
        return true;
    }

    async public Task<bool> CriaLancamentoMeta(LancamentoDto lancamento)
    {
        try
        {
            StringContent content = new StringContent(JsonConvert.SerializeObject(lancamento), System.Text.Encoding.UTF8, "application/json");

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, "/api/lancamento")
            {
                Content = content
            };
            
            request.Headers.Authorization = GetAuthorization();
            var response = await httpClient.SendAsync(request);
            response.EnsureSuccessStatusCode();
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            return false;
        }
        return true;
    }

    async public Task<bool> RemoveMeta(string id)
    {
        try
        {
           
            var request = new HttpRequestMessage(HttpMethod.Delete, $"/api/metas/" + id);
            request.Headers.Authorization = GetAuthorization();
            var response = await httpClient.SendAsync(request);
            
            response.EnsureSuccessStatusCode();

            return true;
        }
        catch (Exception e)
        {
            SentrySdk.CaptureException(e);
            return false;
        }
    }
    
    async public Task<List<LancamentoStatus>> GetDetalhesMeta(string Id)
    {
        try
        {
            // The token is set on the client's default headers without clearing them first, so it
            // also stays for later requests on this client.
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();
            var httpResponse = await httpClient.GetAsync($"api/metas/{Id}/reminders");
            httpResponse.EnsureSuccessStatusCode();

            var result = await httpResponse.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<List<LancamentoStatus>>(result)!;
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            // An empty list is returned on any failure, so callers cannot tell an error apart from
            // a goal with no reminders.
            return [];
        }
    }

    /// <summary>
    /// Failures are only sent to Sentry, and the caller gets no success signal.
    /// </summary>
    public async Task RemoveLancamento(string lancamentoId)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Delete, $"/api/lancamento/" + lancamentoId);
            request.Headers.Authorization = GetAuthorization();
            var response = await httpClient.SendAsync(request);
            response.EnsureSuccessStatusCode();
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }
}
