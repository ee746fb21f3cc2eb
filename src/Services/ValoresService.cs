namespace Melnolix.Services;

public class ValoresService : BaseService, IValoresService
{
    public async Task<List<Valor>?> GetValores()
    {
        try
        {
            // No Authorization header is set here, and the path has no "/api" prefix.
            var request = await httpClient.GetAsync("valores");
            request.EnsureSuccessStatusCode();
            var result = await request.Content.ReadAsStringAsync();
            // Deserialized with System.Text.Json, so property matching is case-sensitive by
            // default, unlike the Newtonsoft calls in the other services.
            var results = System.Text.Json.JsonSerializer.Deserialize<List<Valor>?>(result);
            return results;
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            return null;
        }
    }
}
