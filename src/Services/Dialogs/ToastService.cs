/*
 * Shows Community Toolkit toasts tied to one shared cancellation token. CancelToast cancels every
 * toast shown with the current token and then swaps in a fresh source for later toasts.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;

namespace Melnolix.Services.Dialogs;

public class ToastService : IToastService
{
    private CancellationTokenSource _cancellationTokenSource;

    public ToastService()
    {
        _cancellationTokenSource = new CancellationTokenSource();
    }

    public void CancelToast()
    {
        // Cancelling first stops toasts already started with this token.
        _cancellationTokenSource.Cancel();
        // A new source is needed because a cancelled token stays cancelled, so later toasts would
        // be cancelled the moment they started.
        _cancellationTokenSource = new CancellationTokenSource();
    }

    public async Task ShowToastAsync(string message, ToastDuration duration = ToastDuration.Short, double fontSize = 14)
    {
        await Toast.Make(message, duration, fontSize).Show(_cancellationTokenSource.Token);
    }
}
