/*
 * Shows a timeline view that creates its own view model, binds to it, and starts a refresh.
 */
using Melnolix.ViewModels;


namespace Melnolix.SDK.UI
{
    public partial class TimeLineView : ContentView
    {    
        private readonly TimelineViewModel _viewModel;

        public TimeLineView()
        {
            InitializeComponent();
            BindingContext = _viewModel = new TimelineViewModel();

            // The refresh runs once during construction and passes no command parameter.
            _viewModel.RefreshCommand.Execute(null);
        }
    }

}
