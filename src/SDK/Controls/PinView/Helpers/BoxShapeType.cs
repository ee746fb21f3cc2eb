/*
 * Selects the outline shape drawn for each box of the pin entry control.
 */
namespace Melnolix.SDK.Controls.PinView.Helpers
{
    public enum BoxShapeType
    {
        Circle= 0,
        Squere =1,
        RoundCorner=2

    }
}
