/*
 * A MAUI page runs a pick-three matching round between the signed-in user and a partner through
 * MatchService. The constructor creates the service and subscribes the page's handlers.
 * OnNavigatedTo connects the service with both ids, and OnDisappearing disconnects it. Items
 * pushed by the service fill the bound Items collection, taps toggle IsSelected up to three, and
 * the button sends each chosen text. Service callbacks switch to the main thread before touching
 * the UI, and most failures are only reported to Sentry.
 */
using Microsoft.Maui.ApplicationModel;
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Alerts;
using Melnolix.Services.SignalR;
using Sentry;

namespace Melnolix.Pages;

public partial class MatchGame : ContentPage
{
    public ObservableCollection<ItemSelectedModel> Items { get; set; } = new();
    /// <summary>
    /// Stays null if the constructor throws, which OnNavigatedTo and OnDisappearing check. The
    /// other handlers use it with the null-forgiving operator instead.
    /// </summary>
    private MatchService? _matchService = null;
    private string? _clientId;
    private string? _partnerId;
    public MatchGame()
	{
		InitializeComponent();
        try
        {
            // Inicializar o serviço de match
            _matchService = new MatchService();
            _matchService.OnMatchResultReceived += OnMatchResultReceived;
            _matchService.OnItemsReceived += OnItemsReceived;
            _matchService.OnError += OnError;
            _matchService.OnConnectionStateChanged += OnConnectionStateChanged;
            _matchService.OnPartnerConnected += OnPartnerConnected;

            // PessoaId is passed as this client's id to Connect and SelectItem. Pessoa2Id goes
            // only to Connect as the partner.
            _clientId   = App.GetUserContext().User.PessoaId;
            _partnerId  = App.GetUserContext().User.Pessoa2Id;

            // Binding to the page itself is what exposes Items to the XAML.
            BindingContext = this;
        }
        catch (Exception exception)
        {
            SentrySdk.CaptureException(exception);
        }
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        // The delay is 300 microseconds, not milliseconds, so it only defers the connect past the
        // current navigation callback. Failures here are only logged, leaving the empty view
        // showing.
        Dispatcher.DispatchDelayed(TimeSpan.FromMicroseconds(300), async void () =>
        {
            try
            {
                if (_matchService != null)
                {
                    await _matchService?.InitializeAsync();
                    await _matchService?.Connect(_clientId, _partnerId);
                }
            }
            catch (Exception exception)
            {
                SentrySdk.CaptureException(exception);
            }
           
        });
    }

    /// <summary>
    /// Only acts when SelectedItem is a string; any other item type sends nothing. The 300 ms delay
    /// after the send only keeps the handler running a little longer.
    /// </summary>
    private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        try
        {
            if (e.SelectedItem is string selectedItem)
            {
                // Enviar para o servidor
                await Task.Run(async () => await _matchService!.SelectItem(_clientId, selectedItem));
                await Task.Delay(300);
            }
        }
        catch (Exception exception)
        {
            SentrySdk.CaptureException(exception);
        }
    }

    /// <summary>
    /// The try only covers scheduling the lambda; an exception inside the lambda is not caught
    /// here.
    /// </summary>
    private void OnMatchResultReceived(List<string> matches)
    {
        try
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // An empty list joins to an empty string, which picks the "Nenhum Match" alert.
                // For example, ["a","b"] gives "Deu o Match: a, b".
                var matchesString = string.Join(", ", matches);
                if (matchesString.Length == 0)
                {
                    await DisplayAlert("Nenhum Match", $"Nenhum Match.", "OK");
                }
                else
                {
                    await DisplayAlert("Resultado", $"Deu o Match: {matchesString}", "OK");
                }
            });
        }
        catch (Exception exception)
        {
            SentrySdk.CaptureException(exception);
        }
    }

    /// <summary>
    /// Every push replaces the whole collection, so any selections made on earlier items are lost.
    /// </summary>
    private void OnItemsReceived(List<string> items)
    {
        try
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Atualizar ObservableCollection
                Items.Clear();

                foreach (var item in items)
                {
                    Items.Add(new ItemSelectedModel { Texto = item });
                }

                // Mostrar botao após itens carregados
                btnFinalizar.IsVisible = Items.Any();
                btnFinalizar.Text = "Enviar";
            });
        }
        catch (Exception exception)
        {
            SentrySdk.CaptureException(exception);
        }
    }

    private void OnError(string message)
    {
        // Service errors are shown as-is in an alert that is not awaited.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            DisplayAlert("Error", message, "OK");
        });
    }

    private void OnConnectionStateChanged(string state)
    {
        try
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                return;
                
            });
        }
        catch (Exception exception)
        {
            SentrySdk.CaptureException(exception);
        }
    }

    private void OnPartnerConnected()
    {
        try
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // Shown when the service reports the partner joined, with long duration and text
                // size 14.
                await Toast.Make("Seu amor conectou", CommunityToolkit.Maui.Core.ToastDuration.Long,14).Show();
            });
        }
        catch (Exception exception)
        {
            SentrySdk.CaptureException(exception);
        }
    }

    private void SelectableItemsView_OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        try
        {
            // With SelectionMode Single, the tapped item arrives as CurrentSelection[0]; the
            // selection is cleared at the end, so tapping the same item again raises the event.
            // Clearing raises an empty selection, which is ignored.
            if (e.CurrentSelection.Count == 0)
                return;
            var item = e.CurrentSelection[0] as ItemSelectedModel;
            // Once three items are selected, only an already selected item may be toggled, which
            // deselects it. For example, with three selected, tapping one of them leaves two,
            // while tapping a fourth unselected item is refused.
            if (Items.Count(a => a.IsSelected) >= 3)
            {
                if (!item.IsSelected)
                    return;
            }

            item.IsSelected = !item.IsSelected;
        }
        catch (Exception exception)
        {
            SentrySdk.CaptureException(exception);
        }
        finally
        {
            ((CollectionView)sender!).SelectedItem = null;
        }
    }

    private async void BtnFinalizar_OnClicked(object sender, EventArgs e)
    {
        try
        {
            // The query is lazy, so Count and the foreach each re-read Items and IsSelected.
            var selectedItems = Items.Where(a => a.IsSelected);

            // With fewer than three selected, the user is warned and nothing is sent.
            if (selectedItems.Count() < 3)
            {
                await DisplayAlert("Aviso", "Você precisa selecionar 3 opções", "OK");
                return;
            }

            // Enviar para o servidor
            foreach (var selectedItem in selectedItems)
            {
                // Each send is awaited, so a failed one reaches this catch before the button says
                // it is waiting.
                await _matchService!.SelectItem(_clientId, selectedItem.Texto);
            }

            btnFinalizar.Text = "Aguardando seu amor...";
        }
        catch (Exception exception)
        {
            SentrySdk.CaptureException(exception);
        }
    }

    /// <summary>
    /// As an async void override, the page does not wait for Disconnect to finish, and an exception
    /// from it is not caught here.
    /// </summary>
    protected override async void OnDisappearing()
    {
        if (_matchService != null)
        {
            // The connection stops when the page disappears; the service is kept, so a later
            // OnNavigatedTo connects it again.
            await _matchService?.Disconnect();
        }
    }
}
