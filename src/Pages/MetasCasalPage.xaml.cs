/*
 * Shows a page bound to the view model passed into its constructor, and a tap handler moves Shell
 * navigation to the criarMetaCasalPage route.
 */
using Melnolix.ViewModels;

namespace Melnolix.Pages
{
    public partial class MetasCasalPage : ContentPage
    {
        private readonly MetasDoCasalViewModel _viewModel;

        public MetasCasalPage(MetasDoCasalViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = _viewModel = viewModel;
        }

        private async void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
        {
            // Async void suits the event handler; navigation fails if Shell has no route
            // registered under this name.
            await Shell.Current.GoToAsync("criarMetaCasalPage");
        }
    }
}
