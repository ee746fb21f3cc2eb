/*
 * A ContentPage that binds to an injected MetasDoCasalViewModel and presets its date picker.
 */
using Melnolix.Domain.Dtos;
using Melnolix.ViewModels;

namespace Melnolix.Pages;

public partial class CriarMetaCasalPage : ContentPage
{
    private readonly MetasDoCasalViewModel _viewModel;
    public CriarMetaCasalPage(MetasDoCasalViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = _viewModel = viewModel;
        // Must run after InitializeComponent, which creates pickerDataLimite; it starts at the
        // current local date and time.
        pickerDataLimite.SelectedDate = DateTime.Now; 
    }
}
