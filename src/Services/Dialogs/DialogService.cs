/*
 * Passes alert, confirmation and action-sheet requests straight to the current main page and
 * awaits the user's answer. Nothing is kept between calls. Each call needs
 * Application.Current.MainPage to be set when it runs.
 */
namespace Melnolix.Services.Dialogs;

public class DialogService : IDialogService
{
    public async Task ShowAlertAsync(string title, string message, string cancel)
    {
        await Application.Current.MainPage.DisplayAlert(title, message, cancel);
    }

    /// <summary>
    /// The result is true when the user taps the accept button and false when they tap cancel.
    /// </summary>
    public async Task<bool> ShowConfirmationAsync(string title, string message, string accept, string cancel)
    {
        return await Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
    }

    /// <summary>
    /// The awaited string is the text the platform reports for the chosen option, taken from the
    /// buttons, cancel or destruction.
    /// </summary>
    public async Task<string> ShowActionSheetAsync(string title, string cancel, string destruction, params string[] buttons)
    {
        return await Application.Current.MainPage.DisplayActionSheet(title, cancel, destruction, buttons);
    }
}
