// Stand-in for Plugin.Maui.ImageCropper (the cropper is a device screen): the crop keeps the whole
// image and returns the path it was given once the screen is done, after the caller goes on, as a
// screen that opens and is confirmed later does.
namespace Plugin.Maui.ImageCropper;

public class CropSettings
{
    public enum CropShapeType { Oval }

    public int AspectRatioX { get; set; }
    public int AspectRatioY { get; set; }
    public CropShapeType CropShape { get; set; }
}

public class Cropper
{
    public static Cropper Current { get; } = new();

    public async Task<string> Crop(CropSettings settings, string imagePath)
    {
        await Task.Yield();
        return imagePath;
    }
}
