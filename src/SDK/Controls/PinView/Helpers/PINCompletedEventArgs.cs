/*
 * Carries the entered PIN string to handlers of a completed-PIN event.
 */
namespace Melnolix.SDK.Controls.PinView.Helpers;

public class PINCompletedEventArgs : EventArgs
{
    public string PIN { get; set; }

    public PINCompletedEventArgs(string pin)
    {
        PIN = pin;
    }
}
