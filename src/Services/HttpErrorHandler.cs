/*
 * Reports an exception to Sentry and writes its message to the console.
 */
using System;
namespace Melnolix.Services;

public class HttpErrorHandler : IHttpErrorHandler
{
    public void Handle(Exception ex)
    {
        Sentry.SentrySdk.CaptureException(ex);
        Console.WriteLine($"HTTP Error: {ex.Message}");
    }
}
