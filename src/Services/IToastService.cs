/*
 * Shows a toast message, short and at font size 14 unless told otherwise.
 */
using CommunityToolkit.Maui.Core;

namespace Melnolix.Services;

public interface IToastService
{
    Task ShowToastAsync(string message, ToastDuration duration = ToastDuration.Short, double fontSize = 14);
}
