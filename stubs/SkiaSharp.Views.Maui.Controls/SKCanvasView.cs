// Stand-in for SkiaSharp.Views.Maui.Controls: a view with the PaintSurface event. With no screen
// nothing is painted, so the event is not raised here.
using SkiaSharp;

namespace SkiaSharp.Views.Maui
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }
}

namespace SkiaSharp.Views.Maui.Controls
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs>? PaintSurface;
    }
}
