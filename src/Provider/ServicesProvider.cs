using Microsoft.Extensions.DependencyInjection;

namespace Melnolix.Provider;

/// <summary>
/// Lazily caches the MAUI application's service provider for static lookups.
/// </summary>
public static class ServicesProvider
{

    private static IServiceProvider _current;

    /// <summary>
    /// Get a service of specific type
    /// </summary>
    /// <typeparam name="TService"></typeparam>
    /// <returns><see cref="TService"/> type service</returns>
    public static TService GetService<TService>() => Current.GetService<TService>();

    public static IServiceProvider Current =>
        _current ?? (_current = CreateServiceProvider());


    private static IServiceProvider CreateServiceProvider()
    {
        return IPlatformApplication.Current.Services;
    }

    /// <summary>
    /// Clears the cached provider, so the next access fetches it again. The provider is the app's
    /// own and stays in use, so it is not disposed here.
    /// </summary>
    public static void Reset()
    {
        _current = null;
    }
}
