// Stand-in for Plugin.Maui.AppRating (the app store is a service that can't be had here): it
// records each rating request and opens nothing.
namespace Plugin.Maui.AppRating;

public interface IAppRating
{
    Task PerformRatingOnStoreAsync(string packageName, string applicationId, string productId);
    Task PerformInAppRateAsync(bool isTestOrDebugMode);
}

public class AppRating : IAppRating
{
    public static IAppRating Default { get; } = new AppRating();

    /// <summary>Each request, e.g. "store com.example.app id0000 ".</summary>
    public List<string> Requests { get; } = new();

    public Task PerformRatingOnStoreAsync(string packageName, string applicationId, string productId)
    {
        Requests.Add($"store {packageName} {applicationId} {productId}");
        return Task.CompletedTask;
    }

    public Task PerformInAppRateAsync(bool isTestOrDebugMode)
    {
        Requests.Add($"inapp {isTestOrDebugMode}");
        return Task.CompletedTask;
    }
}
