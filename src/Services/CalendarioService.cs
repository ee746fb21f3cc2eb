/*
 * Reads, creates and deletes a couple's calendar events through the API, using the base service's
 * client, retry policy and authorization header. Reading and creating report the outcome in a
 * BaseResponse, with a friendly message on a non-success status. Deleting returns nothing and only
 * reports failures to Sentry. The paths are relative, so they resolve against the client's
 * BaseAddress.
 */
using Newtonsoft.Json;
using Melnolix.Domain.Dtos;
using Melnolix.Services.Base;

namespace Melnolix.Services;

public class CalendarioService : BaseService, ICalendarioService
{
    public async Task<BaseResponse<List<CalendarioItem>>> GetEventosCasal(string casalId)
    {
        BaseResponse<List<CalendarioItem>> response = new();

        try
        {
            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();

            var httpResponse = await retryPolicy.ExecuteAsync(() =>
            {
                return httpClient.GetAsync($"Calendario/calendario/{casalId}");
            });


            response.StatusCode = httpResponse.StatusCode;

            if (!httpResponse.IsSuccessStatusCode)
            {
                response.ErrorMessage = HttpStatusHandler.GetFriendlyMessage(httpResponse.StatusCode.ToString());
                return response;
            }

            var content = await httpResponse.Content.ReadAsStringAsync();
            // A body of JSON null deserializes to a null Result even on a 2xx status.
            response.Result = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CalendarioItem>>(content);
        }
        catch (Exception ex)
        {
            // An exception leaves Result at its default: null for the list, false for the bool.
            response.ErrorMessage = ex.Message;
            Sentry.SentrySdk.CaptureException(ex);
        }

        return response;
    }

    public async Task<BaseResponse<bool>> CriaNovoEvento(CalendarioItem model)
    {
        BaseResponse<bool> response = new();

        try
        {
            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();

            var jsonContent = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(model), System.Text.Encoding.UTF8, "application/json");

            var httpResponse = await retryPolicy.ExecuteAsync(() =>
            {
                return httpClient.PostAsync($"Calendario/calendario", jsonContent);
            });

            response.StatusCode = httpResponse.StatusCode;

            if (!httpResponse.IsSuccessStatusCode)
            {
                response.ErrorMessage = HttpStatusHandler.GetFriendlyMessage(httpResponse.StatusCode.ToString());
                return response;
            }

            var content = await httpResponse.Content.ReadAsStringAsync();
            // Result becomes true only after a 2xx status; the body's content does not affect it.
            response.Result = true;
        }
        catch (Exception ex)
        {
            response.ErrorMessage = ex.Message;
            Sentry.SentrySdk.CaptureException(ex);
        }

        return response;
    }

    public async Task RemoveItem(String calendarioId)
    {
        try
        {
            // Unlike the other two methods, the default headers are not cleared and no retry is
            // applied. A failing status throws at EnsureSuccessStatusCode and is only logged, so
            // the caller cannot tell that the delete failed.
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();
            var httpResponse = await httpClient.DeleteAsync($"Calendario/calendario/{calendarioId}");

            httpResponse.EnsureSuccessStatusCode();
        }
        catch (Exception ex)
        {
            Sentry.SentrySdk.CaptureException(ex);
        }
    }
}
