/*
 * Selects whether the pin control accepts digits only or letters and digits.
 */
namespace Melnolix.SDK.Controls.PinView.Helpers
{
    public enum InputKeyboardType
    {
        Numeric =0,
        AlphaNumeric=1
    }
}
