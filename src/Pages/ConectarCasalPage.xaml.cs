/*
 * Pairs the signed-in user with a partner: the partner's pairing code is typed into a PIN view,
 * and the click handler asks the couple service to link the two people. On success it reloads the
 * current user from the login service, saves that session, replaces App.UsuarioLogado and
 * navigates to the success route. The PIN view and button are disabled during the request and
 * restored afterwards.
 */
using Melnolix.Services;
using Melnolix.Services.Interfaces;
using static Melnolix.SDK.Controls.PinView.PINView;

namespace Melnolix.Pages;

public partial class ConectarCasalPage : ContentPage
{
    private readonly ICasalService _service;
    private readonly IControleSessaoUsuario _controleSessaoUsuario;
    private readonly ILoginService _loginService;
    private readonly Db.IPessoaRepository _pessoaRepository;
    public ConectarCasalPage(ICasalService service, IControleSessaoUsuario controleSessaoUsuario, Db.IPessoaRepository pessoaRepository, ILoginService loginService)
    {
        InitializeComponent();
        _service = service;
        _controleSessaoUsuario = controleSessaoUsuario;
        _loginService = loginService;
        _pessoaRepository = pessoaRepository;
    }

    private async void Button_OnClicked(object sender, EventArgs e)
    {
        try
        {
            // Rejects the user's own code, read from Pessoa1 of the current couple context, before
            // checking for empty input.
            if (PinView.PINValue == App.GetUserContext().Casal.Pessoa1.CodigoPareamento)
            {
                await DisplayAlert("Aviso", "Não é possível utilizar o seu próprio código. O Código deve ser do seu parceiro(a).", "OK");
                return;
            }

            if (string.IsNullOrEmpty(PinView.PINValue))
            {
                await DisplayAlert("Aviso", "Digite o Código de pareamento do seu amor para continuar", "OK");
                return;
            }

            PinView.IsEnabled = false;
            btnConectarCasal.IsEnabled = false;
            btnConectarCasal.Text = "Aguarde...";

            // The code is read into a local after the input is disabled, so the request uses
            // exactly what was entered.
            var value = PinView.PINValue;
            var resultado = await _service.CriaConexaoCasal(App.GetUserContext().User.PessoaId, value);

            PinView.IsEnabled = true;

            // A false result is an expected rejection, so it is logged to Sentry at Info level
            // rather than as an exception.
            if (!resultado)
            {
                Sentry.SentrySdk.CaptureMessage("Erro ao tentar conectar", Sentry.SentryLevel.Info);
                await DisplayAlert("Ops!", "Não foi possível conectar as contas. Verifique se o número da pessoa está disponível.", "OK");
                btnConectarCasal.IsEnabled = true;
                btnConectarCasal.Text = "Conectar Contas";
                return;
            }

            btnConectarCasal.IsEnabled = true;
            btnConectarCasal.Text = "Conectar Contas";

            // Reloads user and couple from the server after linking, so the saved session and
            // App.UsuarioLogado show the new connection before navigation.
            var response = await _loginService.GetUserMe();
            await _controleSessaoUsuario.SalvaSessaoAsync(response.Result.User, response.Result.Casal);

            App.UsuarioLogado = response.Result;

            await Shell.Current.GoToAsync("conexaoCasalComSucesso");
        }
        catch (Exception ex)
        {
            // Any exception, including one from the session reload after a successful link,
            // restores the input and button so the user can retry.
            btnConectarCasal.IsEnabled = true;
            btnConectarCasal.Text = "Conectar Contas";
            PinView.IsEnabled = true;
            Sentry.SentrySdk.CaptureException(ex);
            await DisplayAlert("Aviso", "Aconteceu um erro: " + ex.Message, "OK");
        }
    }
}
