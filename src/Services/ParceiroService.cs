/*
 * Fetches the partner list from the API as Categoria items, using only the client's existing
 * default headers. An empty body or any failure gives an empty list, and failures are also sent to
 * Sentry.
 */
namespace Melnolix.Services;

public class ParceiroService : BaseService, IParceiroService
{
    public async Task<List<Categoria>> GetParceirosAsync()
    {
        string result = "";
        try
        {
            // No Authorization header is set here, so the request carries whatever default headers
            // the client already has.
            var httpResponse = await httpClient.GetAsync("api/parceiros");
            httpResponse.EnsureSuccessStatusCode();
            result = await httpResponse.Content.ReadAsStringAsync();

            if (!string.IsNullOrEmpty(result))
            {
                return JsonConvert.DeserializeObject<List<Categoria>>(result)!;
            }
               
            // An empty body gives an empty list instead of a null from the deserializer.
            return [];
            
        }
        catch(Exception ex)
        {
            SentrySdk.CaptureException(ex);
            return [];
        }
    }
}
