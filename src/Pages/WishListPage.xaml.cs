/*
 * Shows one person's wish list. Shell navigation supplies PessoaId, and its setter builds a new
 * WishListViewModel as the binding context and queues that model's refresh on the dispatcher. The
 * add gesture pushes AddWishItemPage with the same view model. Tapping an item that has a link
 * lets its owner remove it or open it, while other users go straight to the browser.
 */
using Microsoft.Maui.ApplicationModel;
using Melnolix.Domain.Dtos;
using Melnolix.Services.Interfaces;
using Melnolix.ViewModels;
using Sentry;

namespace Melnolix.Pages;

[QueryProperty(nameof(PessoaId), nameof(PessoaId))]
public partial class WishListPage : ContentPage
{
    private string _pessoa;
    private WishListViewModel _viewModel;
    private readonly IWishService _api;

    public string PessoaId
    {
        get => _pessoa;
        set
        {
            _pessoa = value;
            OnPropertyChanged();
            // Runs after the constructor has set _api, and replaces the view model each time the
            // query value changes.
            BindingContext = _viewModel = new WishListViewModel(_api, PessoaId);

            Dispatcher.DispatchDelayed(TimeSpan.FromMicroseconds(300), () =>
            {
                try
                {
                    // Queued so the refresh runs after the setter returns; failures go to Sentry
                    // instead of crashing the dispatcher callback.
                    _viewModel.RefreshCommand.Execute(null);
                }
                catch (Exception e)
                {
                    SentrySdk.CaptureException(e);
                }
            });
        }
    }

    public WishListPage(IWishService api)
    {
        InitializeComponent();
        _api = api;
    }
    private async void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        await Shell.Current.Navigation.PushAsync(new AddWishItemPage(_viewModel));
    }

    private async void OpenLinkTapped_OnTapped(object sender, TappedEventArgs e)
    {
        try
        {
            var wish = e.Parameter as WishItem;
            // Items without a link ignore the tap, so even their owner cannot remove them here.
            if (string.IsNullOrEmpty(wish.Link))
            {
                return;
            }

            if (wish.PessoaId == App.GetUserContext().User.PessoaId)
            {
                var escolha = await DisplayActionSheet("Deseja remover", "Cancelar", "Remover", "Ver Link");
                
                if (escolha == "Remover")
                {
                    await _viewModel.RemoveItemCommand.ExecuteAsync(wish.Id);

                    return;
                }

                // Cancel or a dismissed sheet ends the handler without opening the link.
                if (escolha != "Ver Link")
                {
                    return;
                }
            }

            // A malformed link throws here and is only written to the console.
            var uri = new Uri(wish.Link);
            var options = new BrowserLaunchOptions
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Show,
                PreferredToolbarColor =  Color.FromArgb("#2B003A"),
                PreferredControlColor = Colors.White
            };

            await Browser.Default.OpenAsync(uri, options);
        }
        catch (Exception exception)
        {
            Console.WriteLine(exception);
        }
    }
}
