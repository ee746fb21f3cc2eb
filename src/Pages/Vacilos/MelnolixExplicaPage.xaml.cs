/*
 * Page that asks the vacilos service to explain one item by id and shows the returned text. The
 * constructor stores the id, passes it to the rating view, then starts the request on a
 * thread-pool task. Success, failure and exceptions each update the spinner and labels back on the
 * UI dispatcher, and exceptions are reported to Sentry.
 */
using Melnolix.Provider;
using Melnolix.Services.Base;
using Melnolix.Services.Rests;
using Sentry;

namespace Melnolix.Pages.Vacilos;

public partial class MelnolixExplicaPage : ContentPage
{
    private string vaciloId = "";

   
    public MelnolixExplicaPage(string vaciloId)
    {
        InitializeComponent();
       
        this.vaciloId = vaciloId;
        // The rating view gets the same id, so its feedback is tied to this item.
        AvaliadorDeConteudoView.ContentId = vaciloId;
        
        // Not awaited, so the constructor returns and the page appears while the request is still
        // running.
        Task.Run(ExplicaVacilo);
    }


    /// <summary>
    /// Declared async void, so exceptions cannot reach a caller; the try blocks send them to Sentry
    /// instead.
    /// </summary>
    private async void ExplicaVacilo()
    {
        ApiResponse resultado;

        try
        {
            resultado = await ServicesProvider
                .GetService<IVacilosService>()
                .ExpliqueVacilo(vaciloId);

            if (!resultado.Success)
            {
                // Runs on a background task, so the alert and the control changes go through the
                // dispatcher.
                await Dispatcher.DispatchAsync(async () =>
                {
                    await DisplayAlert("Aviso","Não possível explicar este vacilo. Estamos vendo com nossos programadores já","OK");
                    lblTextoAguarde.IsVisible = false;
                    wait.IsRunning = false;
                });
                return;
            }

            // Not awaited, so the method can finish before the labels change; errors inside the
            // lambda are caught there.
            Dispatcher.Dispatch(() =>
            {
                try
                {

                    stkResultado.IsVisible = true;
                    wait.IsRunning = false;
                    lblTextoAguarde.IsVisible = false;

                    // Data is shown through ToString, so any returned type is rendered as plain
                    // text.
                    lblAvaliacao.Text = resultado.Data.ToString();
                }
                catch (Exception e)
                {
                    SentrySdk.CaptureException(e);
                }
            });
        }
        catch (Exception er)
        {
            SentrySdk.CaptureException(er);
            await Dispatcher.DispatchAsync(async () =>
            {
                await DisplayAlert("Aviso", "Não possível explicar este vacilo.", "OK");
                // Unlike the failure branch above, this path leaves the waiting label visible.
                wait.IsRunning = false;
            });
        }
    }
}
