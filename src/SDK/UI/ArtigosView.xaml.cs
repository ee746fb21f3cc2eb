/*
 * Shows a list of articles bound to a view model taken from the service provider. Tapping an
 * article gives a haptic click, sends a Sentry message naming the reader and the title, and pushes
 * a detail page for that article. Tapping "see all" goes to the all-articles route with the view
 * model's current article list.
 */
using Melnolix.Domain.Dtos;
using Melnolix.Pages;
using Melnolix.Provider;
using Melnolix.ViewModels;
using Sentry;

namespace Melnolix.SDK.UI;

public partial class ArtigosView : ContentView
{
    /// <summary>
    /// Acts as the BindingContext and also supplies the list that is passed to the all-articles
    /// page.
    /// </summary>
    private ArtigosViewModel viewModel;

    public ArtigosView() : this(ServicesProvider.GetService<Services.Interfaces.IArtigoService>())
    {
    }

    public ArtigosView(Services.Interfaces.IArtigoService api)
    {
        InitializeComponent();
        viewModel = ServicesProvider.GetService<ArtigosViewModel>();
        BindingContext = viewModel;
    }

    /// <summary>
    /// This is an async void handler, so the catch sends any failure to Sentry instead of letting
    /// it escape the event.
    /// </summary>
    private async void TapGestureRecognizer_OnTapped(object? sender, TappedEventArgs e)
    {
        try
        {
            var haptic = HapticFeedback.Default;
            haptic.Perform(HapticFeedbackType.Click);
            // If the tap parameter is not an Artigo, the `as` cast gives null, and that null is
            // passed to the detail page.
            var artigo = (e.Parameter as Artigo);
            SentrySdk.CaptureMessage("Usuario " + App.GetUserContext()?.Casal?.Pessoa1.Nome + " Leu o artigo : " + artigo?.Titulo, SentryLevel.Warning);
            await Shell.Current.Navigation.PushAsync(new ArtigoDetalhePage(artigo));
        }
        catch (Exception exception)
        {
            SentrySdk.CaptureException(exception);
        }
    }
    private async void VerTodosArtigos_OnTapped(object? sender, TappedEventArgs e)
    {
        try
        {
            var haptic = HapticFeedback.Default;
            haptic.Perform(HapticFeedbackType.Click);
            // The list is passed under the key "Artigos" as it is at tap time.
            await Shell.Current.GoToAsync("VerTodosArtigosPage", new ShellNavigationQueryParameters() { { "Artigos", viewModel.Artigos } });
        }
        catch (Exception exception)
        {
            SentrySdk.CaptureException(exception);
        }
    }
}
