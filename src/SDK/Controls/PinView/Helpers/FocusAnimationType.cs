/*
 * Selects the animation used when a pin box gains focus. None = 0 means no animation.
 */
namespace Melnolix.SDK.Controls.PinView.Helpers
{
    public enum FocusAnimationType
    {
        None =0,
        ZoomInOut=1,
        ScaleUp=2,

    }
}
