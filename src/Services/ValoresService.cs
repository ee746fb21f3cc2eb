/*
 * Fetches the values list from the API with System.Text.Json, unlike the Newtonsoft parsing used
 * elsewhere. Any failure returns null and is sent to Sentry.
 */
namespace Melnolix.Services;

public class ValoresService : BaseService, IValoresService
{
    public async Task<List<Valor>?> GetValores()
    {
        try
        {
            var httpResponse = await httpClient.GetAsync("valores");
            httpResponse.EnsureSuccessStatusCode();
            var result = await httpResponse.Content.ReadAsStringAsync();
            // By default System.Text.Json matches property names case-sensitively, so JSON names
            // must match Valor's properties unless Valor maps them.
            return System.Text.Json.JsonSerializer.Deserialize<List<Valor>?>(result);
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            return null;
        }
    }
}
