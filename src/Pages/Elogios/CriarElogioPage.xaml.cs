/*
 * Hosts a page whose bindings all resolve against the ElogioViewModel passed to its constructor.
 */
using Melnolix.ViewModels;

namespace Melnolix.Pages.Elogios;

public partial class CriarElogioPage : ContentPage
{
    private readonly ElogioViewModel _viewModel;

    public CriarElogioPage(ElogioViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _viewModel = viewModel;
    }
}
