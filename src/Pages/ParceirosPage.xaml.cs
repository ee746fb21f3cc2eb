/*
 * Shows the caller-supplied Categoria list in a collection view and, on tap, navigates through
 * Shell to "parceiroDetalhePage" with the tapped item as "CategoriaSelecionada". Errors during a
 * tap are reported to Sentry.
 */
using Melnolix.Domain.Dtos;
using Sentry;

using Melnolix;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Melnolix.Pages;

namespace Melnolix.Pages;

public partial class ParceirosPage : ContentPage
{
    List<Categoria> _parceiros;

    public ParceirosPage(List<Categoria> parceiros)
    {
        InitializeComponent();
        _parceiros = parceiros;
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        // Binding happens on each arrival, so returning from the detail page rebinds the same
        // list.
        collectionParceiros.ItemsSource = _parceiros;
    }

    private async void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        try
        {
            // Taps whose parameter isn't a Categoria are ignored.
            if (e.Parameter is not Categoria item)
                return;

            var param = new ShellNavigationQueryParameters
            {
                { "CategoriaSelecionada", item }
            };

            HapticFeedback.Default.Perform(HapticFeedbackType.Click);

            await Shell.Current.GoToAsync("parceiroDetalhePage", param);
        }
        catch (Exception erro)
        {
            // The handler is async void, so exceptions are caught here rather than escaping to the
            // UI thread.
            SentrySdk.CaptureException(erro);
        }
    }
}
