/*
 * Reads, creates and removes wish list items through the API. Each method sends its own request
 * and reports failure by returning null or false after sending the exception to Sentry. Each one
 * handles the token differently. The list read adds no Authorization header of its own. Create
 * sets the token from GetAuthorization on its request. Remove builds a Bearer header from
 * App.GetToken() directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Melnolix.Services;

public class WishService:BaseService,IWishService
{
    /// <summary>
    /// The request adds no Authorization header of its own and relies on the client's default
    /// headers.
    /// </summary>
    async public Task<List<WishItem>?> GetWishList(string pessoaId)
    {
        try
        {
            var httpResponse = await httpClient.GetAsync("/api/wish/" + pessoaId);
            httpResponse.EnsureSuccessStatusCode();

            var result = await httpResponse.Content.ReadAsStringAsync();
            // Null comes back on failure, and can also come back when the body parses to null.
            return JsonConvert.DeserializeObject<List<WishItem>?>(result);
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            return null;
        }
    }

    async public Task<bool> CreateItemAsync(WishItem newItem)
    {
        try
        {
            StringContent content = new StringContent(JsonConvert.SerializeObject(newItem), System.Text.Encoding.UTF8, "application/json");

            // The token is attached to this request only, so the client's default headers are left
            // unchanged.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, "/api/wish/")
            {
                Content = content
            };

            request.Headers.Authorization = GetAuthorization();
            var response = await httpClient.SendAsync(request);
            // A non-2xx status throws here, and the catch turns it into false.
            response.EnsureSuccessStatusCode();
           
            return true;
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            return false;
        }
    }

    async public Task<bool> RemoveItemAsync(string Id)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Delete, "/api/wish/" + Id);
            // The header is built from App.GetToken() as a Bearer value, not through
            // GetAuthorization as the other methods do.
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", App.GetToken());
           
            var response = await httpClient.SendAsync(request);
            
            // Any non-success status lands in the catch and gives false.
            response.EnsureSuccessStatusCode();

            return true;
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            return false;
        }
    }
}
