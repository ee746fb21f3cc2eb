// Stand-in for Sentry.Maui: UseSentry hands on to the served Sentry package. With no DSN given,
// Sentry stays disabled and sends nothing.
namespace Sentry.Maui;

public static class SentryMauiAppBuilderExtensions
{
    public static MauiAppBuilder UseSentry(this MauiAppBuilder builder, Action<SentryOptions>? configureOptions = null)
    {
        SentrySdk.Init(options => configureOptions?.Invoke(options));
        return builder;
    }
}
