/*
 * Navigates between pages by string key, can pass an optional parameter, and goes back.
 */
using System.Text.Json;
using Melnolix.Services.Interfaces.Navigation;

namespace Melnolix.Services;

public interface INavigationService
{
    Task NavigateToAsync(string pageKey);
    /// <summary>
    /// The parameter can be handed to the target page through IInitialize.
    /// </summary>
    Task NavigateToAsync(string pageKey, object parameter);
    Task GoBackAsync();
}
