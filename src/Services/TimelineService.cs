/*
 * Fetches a couple's timeline from the API with the user's token on the client's default headers.
 * The parsed list is returned on success. Any failure returns null and is sent to Sentry, so
 * callers must check for null, not for an empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnolix.Services;

public class TimelineService:BaseService, ITimelineService
{
    async public Task<List<TimelineItem>?> GetAllTimelineByCasalId(string id)
    {
        try
        {
            // Headers left on the client by other calls are cleared before the token is set.
            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();

            var httpResponse = await httpClient.GetAsync("/api/timeLine/" + id);
            httpResponse.EnsureSuccessStatusCode();

            var result = await httpResponse.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<List<TimelineItem>>(result)!;
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            // Null here stands for failure, while an empty list means the server sent no items.
            return null;
        }
    }
}
