// Stand-in for CommunityToolkit.Maui.MediaElement: a view that keeps its source and whether it
// plays. Nothing is decoded or shown here.
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui.Views;

public class MediaElement : View
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(MediaElement));
    public static readonly BindableProperty ShouldAutoPlayProperty = BindableProperty.Create(nameof(ShouldAutoPlay), typeof(bool), typeof(MediaElement));
    public static readonly BindableProperty ShouldShowPlaybackControlsProperty = BindableProperty.Create(nameof(ShouldShowPlaybackControls), typeof(bool), typeof(MediaElement), true);

    public string? Source { get => (string?)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    public bool ShouldAutoPlay { get => (bool)GetValue(ShouldAutoPlayProperty); set => SetValue(ShouldAutoPlayProperty, value); }
    public bool ShouldShowPlaybackControls { get => (bool)GetValue(ShouldShowPlaybackControlsProperty); set => SetValue(ShouldShowPlaybackControlsProperty, value); }

    /// <summary>True between Play() and Stop().</summary>
    public bool IsPlaying { get; private set; }

    /// <summary>
    /// This stub never raises MediaEnded, since nothing plays; the toolkit's MediaElement raises it
    /// when playback reaches the end of the media.
    /// </summary>
    public event EventHandler? MediaEnded;

    public void Play() => IsPlaying = Source != null;

    public void Stop() => IsPlaying = false;
}
