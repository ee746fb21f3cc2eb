/*
 * Draws a white heart outline on a purple background into a SkiaSharp surface, mapping a fixed
 * 200-by-200 design grid onto the surface's pixel size. The paint handler derives horizontal and
 * vertical scale factors and passes them, with the three progress fields, to the drawing method.
 */
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

namespace Melnolix.SDK.Controls;

public partial class CoracaoView : ContentView
{
    float progress1 = 70;
    float progress2 = 50;
    float progress3 = 85;

    public CoracaoView()
    {
        InitializeComponent();
    }

    void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs e)
    {
        SKCanvas canvas = e.Surface.Canvas;

        int width = e.Info.Width;
        int height = e.Info.Height;

        // For example, a 400-pixel-wide surface gives scaleX 2, so design x 100 lands at pixel
        // 200.
        float scaleX = width / 200f;
        float scaleY = height / 200f;

        DrawHeartProgress(canvas, scaleX, scaleY, progress1, progress2, progress3);
    }

    public void DrawHeartProgress(SKCanvas canvas, float scaleX, float scaleY, float progress1, float progress2, float progress3)
    {
        canvas.Clear(SKColors.Purple);


        using (SKPaint paint = new SKPaint())
        {
            paint.Style = SKPaintStyle.Stroke;
            // Stroke width follows only the horizontal scale.
            paint.StrokeWidth = 10 * scaleX;
            paint.Color = SKColors.White;
            paint.IsAntialias = true;

            // Define o caminho da forma de coração
            using SKPath heartPath = new SKPath();

            // The two mirrored curves meet at the bottom tip (100, 180) and return to this notch.
            heartPath.MoveTo(100 * scaleX, 90 * scaleY);
            heartPath.CubicTo(50 * scaleX, 30 * scaleY, 50 * scaleX, 140 * scaleY, 100 * scaleX, 180 * scaleY);
            heartPath.CubicTo(150 * scaleX, 140 * scaleY, 150 * scaleX, 30 * scaleY, 100 * scaleX, 90 * scaleY);



            canvas.DrawPath(heartPath, paint);
        }
    }
}
