/*
 * Plays a video whose address arrives as a Shell query parameter. Playback starts as soon as the
 * address is set and stops when the page leaves. A tap or the end of the media navigates back.
 */
using CommunityToolkit.Maui.Views;

namespace Melnolix.Pages.Videos;

[QueryProperty(nameof(UrlVideo), nameof(UrlVideo))]
public partial class VideoPlayerPage : ContentPage
{
    private string _url;

    public string UrlVideo
    {
        get => _url;
        set
        {
            _url = value;
            OnPropertyChanged();
            mediaElement.Source = _url;
            mediaElement.Play();
        }
    }

    public VideoPlayerPage()
    {
        InitializeComponent();
    }
    
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Stops playback so the media does not keep running after the page is left.
        mediaElement.Stop();
    }

    private void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        Shell.Current.GoToAsync("..");
    }

    private void MediaElement_OnMediaEnded(object sender, EventArgs e)
    {
        Shell.Current.GoToAsync("..");
    }
}
