/*
 * Shows modal dialogs: a plain alert, a yes/no confirmation, and an action sheet.
 */
namespace Melnolix.Services.Interfaces;
public interface IDialogService
{
    Task ShowAlertAsync(string title, string message, string cancel);
    /// <summary>
    /// Returns true when the accept button is chosen.
    /// </summary>
    Task<bool> ShowConfirmationAsync(string title, string message, string accept, string cancel);
    /// <summary>
    /// Returns the text of the chosen button.
    /// </summary>
    Task<string> ShowActionSheetAsync(string title, string cancel, string destruction, params string[] buttons);
}
