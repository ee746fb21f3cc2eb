// Stand-in for Sentry.Maui: UseSentry hands on to the served Sentry package. The app gives no DSN;
// without one (or the SENTRY_DSN setting) Sentry stays disabled and sends nothing.
namespace Sentry.Maui;

public static class SentryMauiAppBuilderExtensions
{
    public static MauiAppBuilder UseSentry(this MauiAppBuilder builder, Action<SentryOptions>? configureOptions = null)
    {
        SentrySdk.Init(options =>
        {
            options.Dsn = Environment.GetEnvironmentVariable("SENTRY_DSN") ?? "";
            configureOptions?.Invoke(options);
        });
        return builder;
    }
}
