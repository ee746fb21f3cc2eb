// Stand-in for FFImageLoading.Maui: CachedImage is a plain Image that keeps its cache settings;
// nothing is cached or transformed.
namespace FFImageLoading.Cache
{
    public enum CacheType { Disk }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : Work.ITransformation
    {
    }
}

namespace FFImageLoading.Maui
{
    /// <summary>
    /// Shows Source as a plain Image; the placeholders, cache settings and Transformations are kept
    /// but unused, whereas FFImageLoading shows placeholders and applies transformations.
    /// </summary>
    public class CachedImage : Image
    {
        public static readonly BindableProperty ErrorPlaceholderProperty = BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));
        public static readonly BindableProperty LoadingPlaceholderProperty = BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public ImageSource ErrorPlaceholder { get => (ImageSource)GetValue(ErrorPlaceholderProperty); set => SetValue(ErrorPlaceholderProperty, value); }
        public ImageSource LoadingPlaceholder { get => (ImageSource)GetValue(LoadingPlaceholderProperty); set => SetValue(LoadingPlaceholderProperty, value); }

        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.TimeSpanConverter))]
        public TimeSpan? CacheDuration { get; set; }
        public Cache.CacheType? CacheType { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public List<Work.ITransformation> Transformations { get; set; } = new();
    }
}
