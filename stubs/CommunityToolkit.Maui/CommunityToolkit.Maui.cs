// Stand-in for CommunityToolkit.Maui: the builder call, toasts, AvatarView, the two behaviors and
// the converter the app uses. The toolkit's XAML namespace maps to the namespaces below.
using CommunityToolkit.Maui.Core;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Converters")]

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        /// <summary>Nothing to set up: the views here are plain MAUI views.</summary>
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui.Core
{
    public enum ToastDuration { Short, Long }

    public enum StatusBarStyle { LightContent }

    public interface IToast
    {
        Task Show(CancellationToken token = default);
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    /// <summary>A toast's text is handed to whoever listens to Shown (the host writes it out).</summary>
    public class Toast(string text) : IToast
    {
        public static event Action<string>? Shown;

        /// <summary>
        /// Duration and text size are ignored here; the toolkit's toast uses them for display time
        /// and text size.
        /// </summary>
        public static IToast Make(string message, ToastDuration duration, double textSize) => new Toast(message);

        public Task Show(CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            Shown?.Invoke(text);
            return Task.CompletedTask;
        }
    }
}

namespace CommunityToolkit.Maui.Views
{
    /// <summary>
    /// Only stores these values and draws nothing, unlike the toolkit's AvatarView, which shows the
    /// image in a bordered frame.
    /// </summary>
    public class AvatarView : ContentView
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(AvatarView));
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(AvatarView), 1.0);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(AvatarView));

        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }
}

namespace CommunityToolkit.Maui.Behaviors
{
    /// <summary>
    /// The tint is stored but never applied, unlike the toolkit, which recolors the attached view's
    /// icon.
    /// </summary>
    public class IconTintColorBehavior : Behavior<View>
    {
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(IconTintColorBehavior));

        public Color TintColor { get => (Color)GetValue(TintColorProperty); set => SetValue(TintColorProperty, value); }
    }

    /// <summary>
    /// Never touches the status bar, unlike the toolkit, which applies this color and style to it.
    /// </summary>
    public class StatusBarBehavior : Behavior<Page>
    {
        public static readonly BindableProperty StatusBarColorProperty = BindableProperty.Create(nameof(StatusBarColor), typeof(Color), typeof(StatusBarBehavior));
        public static readonly BindableProperty StatusBarStyleProperty = BindableProperty.Create(nameof(StatusBarStyle), typeof(StatusBarStyle), typeof(StatusBarBehavior));

        public Color StatusBarColor { get => (Color)GetValue(StatusBarColorProperty); set => SetValue(StatusBarColorProperty, value); }
        public StatusBarStyle StatusBarStyle { get => (StatusBarStyle)GetValue(StatusBarStyleProperty); set => SetValue(StatusBarStyleProperty, value); }
    }
}

namespace CommunityToolkit.Maui.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) => !(value is true);

        public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) => !(value is true);
    }
}

// The app names these namespaces in using directives without taking anything from them.
namespace CommunityToolkit.Maui.Extensions { internal static class Namespace { } }
namespace CommunityToolkit.Maui.Core.Views { internal static class Namespace { } }
namespace CommunityToolkit.Maui.Core.Extensions { internal static class Namespace { } }
