/*
 * Shared defaults for the PIN view: box and dot sizes, spacing between boxes, a four-digit PIN
 * length, and black and transparent colors.
 */
using Microsoft.Maui.Graphics;

namespace Melnolix.SDK.Controls.PinView.Helpers;

internal static class Constants
{
    public const double DefaultBoxSize = 50;
    public const double DefaultDotSize = 20;
    public const double DefaultBoxSpacing = 5;
    public const int DefaultPINLength = 4;
    public static Color DefaultColor = Colors.Black;
    public static Color DefaultBoxBackgroundColor = Colors.Transparent;
}
