/*
 * Lists videos bound to the injected view model. A tap on one navigates to the player route,
 * passing its Url along.
 */
using Melnolix.Domain.Dtos;
using Melnolix.ViewModels;

namespace Melnolix.Pages.Videos
{
    public partial class VideosListPage
    {
        private readonly VideosViewModel _viewModel;
        
        public VideosListPage(VideosViewModel videosViewModel)
        {
            InitializeComponent();
            BindingContext = _viewModel = videosViewModel;
        }

        private void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
        {
            // Taps whose parameter is not a Video are ignored.
            if (e.Parameter is not Video video) return;
            // The key must match the player page's UrlVideo query property, whose setter starts
            // playback.
            var parameters = new ShellNavigationQueryParameters
            {
                { "UrlVideo", video.Url }
            };

            Shell.Current.GoToAsync("videosPlayer", parameters);
        }
    }
}
