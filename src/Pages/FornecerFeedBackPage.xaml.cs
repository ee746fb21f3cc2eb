/*
 * Sends a user's feedback about one content item to a remote feedback endpoint. The constructor
 * stores the "was useful" flag and the content id. The send handler combines them with the entered
 * text and the current user's id into JSON and posts it through a retry policy. On success it
 * swaps the text box for a confirmation label and navigates back; otherwise it shows an alert.
 */
using Melnolix.Services;
using System.Text;
using Newtonsoft.Json;
using CommunityToolkit.Maui.Alerts;
using Melnolix.Pages.Popups;
using System.Security.Cryptography;
using System.Text.Json;
using OneSignalSDK.DotNet;
using Polly;
using Polly.Retry;
using Sentry;

namespace Melnolix.Pages;

public partial class FornecerFeedBackPage : ContentPage
{

    bool _foiUtil;
    string _contentId;
    /// <summary>
    /// Only non-success status responses are retried, up to three times after the first attempt, so
    /// there are at most four POSTs. Thrown exceptions such as network failures are not retried and
    /// go to the catch below.
    /// </summary>
    readonly AsyncRetryPolicy<HttpResponseMessage> _retryPolicy = Policy.HandleResult<HttpResponseMessage>(r => !r.IsSuccessStatusCode)
        .RetryAsync(3, (response, retryCount) =>
        {
            Console.WriteLine($"Tentativa {retryCount} de enviar feedback falhou. Tentando novamente...");
        });

    public FornecerFeedBackPage(bool foiUtil, string contentId)
    {
        this.InitializeComponent();
        _foiUtil = foiUtil;
        _contentId = contentId;
    }

    private void Button_OnClicked(object sender, EventArgs e)
    {
        Shell.Current.GoToAsync("..");
    }

    private async void btnEnviarFeedBack_OnClicked(object sender, EventArgs e)
    {
        try
        {
          

            var jsonContent = JsonConvert.SerializeObject(new
            {
                contentId = _contentId,
                foiUtil = _foiUtil,
                descricao = txtFeedback.Text ?? "",
                pessoaId = App.GetUserContext().User.PessoaId
            });

            var data = new StringContent(jsonContent, Encoding.UTF8, "application/json");

            using (var client = new HttpClient())
            {
                // The environment variable overrides the default base address, and the path is
                // appended to either one.
                var url = (Environment.GetEnvironmentVariable("MELNOLIX_FEEDBACK_URL") ?? "https://feedback-api.example") + "/api/feedback";

                var response = await _retryPolicy.ExecuteAsync(() => client.PostAsync(url, data));

                if (response.IsSuccessStatusCode)
                {
                    var responseString = await response.Content.ReadAsStringAsync();
                    txtFeedback.IsVisible = false;
                    lblFeedBackEnviado.IsVisible = true;

                    // The confirmation stays visible for three seconds before navigating back.
                    Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(3000),() =>
                    {
                        Shell.Current.GoToAsync("..");
                    });
                }
                else
                {
                    await DisplayAlert("Erro", "Falha ao enviar feedback. Por favor, tente novamente mais tarde.", "OK");
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception, including ones from serialization or the user context, is reported
            // before the generic alert.
            SentrySdk.CaptureException(ex);
            await DisplayAlert("Erro", "Ocorreu um erro inesperado. Por favor, tente novamente mais tarde.", "OK");
        }
    }

}
