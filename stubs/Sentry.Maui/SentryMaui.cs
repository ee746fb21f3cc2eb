// Stand-in for Sentry.Maui: UseSentry hands on to the served Sentry package. The app gives no DSN,
// so Sentry stays disabled and sends nothing.
namespace Sentry.Maui;

public static class SentryMauiAppBuilderExtensions
{
    public static MauiAppBuilder UseSentry(this MauiAppBuilder builder)
    {
        SentrySdk.Init(options => options.Dsn = "");
        return builder;
    }
}
