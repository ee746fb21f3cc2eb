namespace Melnolix.Pages;

public partial class CasalConectadoComSucesso : ContentPage
{
    public CasalConectadoComSucesso()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Async void click handler: the catch below keeps exceptions from escaping to the UI thread;
    /// failures go to Sentry and the button is enabled again, so the user can try again.
    /// </summary>
    private async void Button_OnClicked(object sender, EventArgs e)
    {
        try
        {
            btnConectar.Text = "Atualizando seu perfil...";
            btnConectar.IsEnabled = false;
            var viewModel = Provider.ServicesProvider.GetService<ViewModels.MainPageViewModel>();

            await viewModel.AtualizaTelaInicialCompletaCommand.ExecuteAsync("");

            btnConectar.Text = "Concluir";
            btnConectar.IsEnabled = true;
            // Pops two pages back, past the pairing page, to return home after the refresh.
            await Shell.Current.GoToAsync("../../");
        }
        catch (Exception ex)
        {
            Sentry.SentrySdk.CaptureException(ex);
            btnConectar.Text = "Concluir";
            btnConectar.IsEnabled = true;
        }
    }
}
