/*
 * Shows a page bound to the injected wish-list view model, whose button click runs that model's
 * create-new-item command.
 */
using Melnolix.ViewModels;

namespace Melnolix.Pages;

public partial class AddWishItemPage
{
    /// <summary>
    /// Kept so the click handler can reach the command without reading BindingContext back.
    /// </summary>
    readonly WishListViewModel _viewModel;

    public AddWishItemPage(WishListViewModel viewModel)
    {
        InitializeComponent();
        _viewModel = viewModel;
        BindingContext = viewModel;
    }

    private void Button_OnClicked(object sender, EventArgs e)
    {
        _viewModel.CreateNewItemCommand.Execute(null);
    }
}
