/*
 * Shows a content view that builds its own view model and keeps it in a field.
 */
using System;
using Microsoft.Maui.Controls;
using Melnolix.ViewModels;

namespace Melnolix.SDK.UI
{
    public partial class IndicadoresCasalView : ContentView
    {
        private readonly IndicadoresCasalViewModel viewModel;

        public IndicadoresCasalView()
        {
            InitializeComponent();
            // The chained assignment makes the field and the binding context the same instance.
            BindingContext = viewModel = new IndicadoresCasalViewModel();
        }

        private void EmptView_OnButtonClicked(object sender, EventArgs e)
        {

        }
    }
}
