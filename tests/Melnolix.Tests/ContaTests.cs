/*
 * Drives the app through account flows: each fact starts the app, fills and taps page controls
 * inside Ui calls, waits for pages or output lines, and then checks preferences, secure storage,
 * the push SDK's state or the records in Banco. Order matters inside each test. An account from
 * CriaConta or CasalPareado is needed before Entra, Inicia comes before any LoginPage control is
 * read, and AbrePerfil needs MainPage on screen. The sign-up tests walk the step pages in sequence
 * and expect step 2 to lead straight to step 4. The offline case rewrites the process-wide
 * MELNOLIX_API_URL variable and restores it in a finally block.
 */
using Melnolix.Pages.Cadastro;
using Melnolix.SDK.Controls;
using Melnolix.SDK.UI;
using OneSignalSDK.DotNet;
using Xunit;

namespace Melnolix.Tests;

/// <summary>Jobs 1–8: start, log in, sign up, log out, account pages, token renewal.</summary>
public class ContaTests : TesteDoApp
{
    [Fact]
    public async Task Login_guarda_tokens_e_sessao_e_o_proximo_inicio_abre_a_home_com_o_push_registrado()
    {
        // Only the first account of the pair logs in; the second appears later as the partner
        // Bruno in the session and on the profile.
        var (email, _) = await CasalPareado();
        await Entra(email);

        // Login must leave both the skip flag and an access token behind, because the restart
        // below is expected to open MainPage instead of LoginPage.
        Assert.True(Preferences.Default.Get("pula_login", false));
        Assert.False(string.IsNullOrEmpty(await SecureStorage.Default.GetAsync("access_token")));
        var sessao = await SessaoSalva();
        Assert.Equal(email, sessao.User.email);
        Assert.Equal(("Ana", "Bruno"), (sessao.Casal.Pessoa1.Nome, sessao.Casal.Pessoa2.Nome));

        // Logging the push SDK out first means the ExternalId and email checked after the restart
        // can only come from the app registering again on start.
        OneSignal.Logout();
        await Inicia();
        await EsperaPagina<MainPage>();
        await Espera(() => OneSignal.ExternalId == sessao.User.PessoaId && OneSignal.User.Emails.Contains(email), "push registered on start");

        // The restarted app keeps the couple: the partner's tabs open and "Meu Amor" shows him.
        await Espera(() => Saudacao().Text == "Olá,\nAna e Bruno", "home loaded");
        // Reaching MetasCasalPage from the first tab bar's Metas image shows the couple's tabs
        // still work after the restart; popping returns to home before the profile opens.
        await Ui(() => Toca(Todos<TabbarView>(Pagina<MainPage>())[0].FindByName<Image>("tabMetas")));
        await EsperaPagina<MetasCasalPage>();
        await Ui(() => App.Window.Page.Navigation.PopAsync());
        await EsperaPagina<MainPage>();
        await AbrePerfil();
        await Ui(() => Clica(Botao(Pagina<PerfilCasalPage>(), "Meu Amor")));
        // Only visible labels are collected, so hidden labels on the profile page cannot satisfy
        // the check for Bruno.
        Assert.Contains("Bruno", await Ui(() => Todos<Label>(Pagina<PerfilCasalPage>()).Where(l => l.IsVisible).Select(l => l.Text).ToList()));
    }

    [Fact]
    public async Task Login_recusado_sem_termos_e_com_senha_errada()
    {
        var email = await CriaConta("Ana");
        await Inicia();
        await Ui(() =>
        {
            var pagina = Pagina<LoginPage>();
            var campos = Todos<EntryView>(pagina);
            // campos[0] is the email entry and campos[1] the password; the terms checkbox is still
            // unchecked, so this tap gets the terms alert instead of a login error.
            Digita(campos[0], email);
            Digita(campos[1], "Errada!1");
            Clica(Botao(pagina, "Login"));
        });
        await EsperaLinha("ALERT: Termos | Aceite o termo de uso para continuar");

        await Ui(() =>
        {
            // Accepting the terms keeps the wrong password typed earlier, so this tap reaches the
            // server and has to fail.
            Todos<CheckBox>(Pagina<LoginPage>())[0].IsChecked = true;
            Clica(Botao(Pagina<LoginPage>(), "Login"));
        });
        // The app's retry policy sends a refused login 4 times over about 14 s.
        await Espera(() => Todos<Label>(Pagina<LoginPage>()).Any(l => l.Text == "Erro ao tentar efetuar login. Verifique se sua conta está ativada."), "login error", 40);
        // A refused login must leave the user on LoginPage.
        Assert.IsType<LoginPage>(App.CurrentPage);
    }

    [Fact]
    public async Task Termos_de_uso_abrem_com_o_texto_formatado()
    {
        await Inicia();
        // Only the 'Termos de Uso' span of the first formatted label is tapped, not the whole
        // label.
        await Ui(() => TocaTrecho(Todos<Label>(Pagina<LoginPage>()).First(l => l.FormattedText != null), "Termos de Uso"));
        await EsperaPagina<TermosDeUsoPage>();
        var texto = await Ui(() => Pagina<TermosDeUsoPage>().FindByName<Label>("lblTermosDeUso").FormattedText);
        // The span's text includes its leading space and trailing newline, so the check depends on
        // the exact formatting of the terms text.
        Assert.Contains(texto.Spans, s => s.Text == " Proteção de Dados\n" && s.FontAttributes == FontAttributes.Bold);
    }

    [Fact]
    public async Task Esqueci_a_senha_abre_a_pagina_da_conta_e_fechar_volta()
    {
        await Inicia();
        await Ui(() => Toca(Rotulo(Pagina<LoginPage>(), "Esqueci a senha")));
        await EsperaPagina<NavegadorWebView>();
        // The WEB line pins the exact account page that was opened, which the page type alone does
        // not.
        await EsperaLinha("WEB: https://conta.example/Account/ForgotPassword");

        await Ui(() => Clica(Botao(Pagina<NavegadorWebView>(), "Voltar")));
        await EsperaPagina<LoginPage>();
    }

    [Fact]
    public async Task Cadastro_em_passos_cria_a_conta_com_os_dados_informados()
    {
        var email = NovoEmail("carla");
        await Inicia();
        await Ui(() => Clica(Botao(Pagina<LoginPage>(), "Registrar")));
        await EsperaPagina<CadastroStep01Page>();
        await Ui(() =>
        {
            // Entry order on step 1 is name, email, password and confirmation; both passwords
            // match here.
            var campos = Todos<EntryView>(Pagina<CadastroStep01Page>());
            Digita(campos[0], "Carla Dias");
            Digita(campos[1], email);
            Digita(campos[2], Senha);
            Digita(campos[3], Senha);
            Clica(Botao(Pagina<CadastroStep01Page>(), "Próximo"));
        });

        await EsperaPagina<CadastroStep02Page>();
        await Espera(() => Pagina<CadastroStep02Page>().FindByName<PickerItemsView>("pickerEstados").ItemsSource != null, "states from cidades.json");
        await Ui(() =>
        {
            var pagina = Pagina<CadastroStep02Page>();
            // These values come back in the saved record checked below, so the date, picks and
            // city/state must match that assertion.
            pagina.FindByName<PickerDateView>("pickerDate").SelectedDate = new DateTime(1992, 3, 4);
            Escolhe(pagina.FindByName<PickerItemsView>("pickerGenero"), "Feminino");
            Escolhe(pagina.FindByName<PickerItemsView>("pickerOrientacaoSexual"), "Bissexual");
            Escolhe(pagina.FindByName<PickerItemsView>("pickerEstados"), "Bahia");
            Escolhe(pagina.FindByName<PickerItemsView>("pickerCidades"), "Salvador");
            Clica(Botao(pagina, "Próximo"));
        });

        // Step 2's Próximo goes straight to step 4 in this flow.
        await EsperaPagina<CadastroStep04Page>();
        await Ui(() =>
        {
            // The radio text has a leading space, while the saved LinguagemDoAmorPrimaria is
            // expected without it.
            Todos<InputKit.Shared.Controls.RadioButton>(Pagina<CadastroStep04Page>()).First(r => r.Text == " Tempo de qualidade").IsChecked = true;
            Clica(Botao(Pagina<CadastroStep04Page>(), "Próximo"));
        });

        await EsperaPagina<CadastroStep05Page>();
        // The activities show once the server's list arrives, even on a page already open.
        await Espera(() => Todos<CheckBox>(Pagina<CadastroStep05Page>()).Count > 0, "leisure activities");
        await Ui(() =>
        {
            var pagina = Pagina<CadastroStep05Page>();
            // Each activity is a row holding a label and one checkbox; Single fails if a matching
            // row has no checkbox or several, and ticking Viajar and Música is expected to save
            // 'Viajar;Música'.
            foreach (var linha in Todos<HorizontalStackLayout>(pagina).Where(l => l.Children.OfType<Label>().Any(r => r.Text is "Viajar" or "Música")))
                linha.Children.OfType<CheckBox>().Single().IsChecked = true;
            Clica(Botao(pagina, "Próximo"));
        });

        await EsperaPagina<CadastroStep06Page>();
        await Ui(() => Clica(Botao(Pagina<CadastroStep06Page>(), "Fazer isso depois")));
        await EsperaPagina<CadastroStep07Page>();
        // The control is cast to Button so its Command can be run directly.
        await Ui(() => ((Button)Botao(Pagina<CadastroStep07Page>(), "Concluir")).Command.Execute(null));

        await EsperaLinha("TOAST: Sucesso! Verifique seu email para ativar sua conta.");
        await EsperaPagina<LoginPage>();
        // Single fails the test if the sign-up stored no account with this email, or more than
        // one.
        var pessoa = Banco.Com(() => Banco.Pessoas.Single(p => p.Email == email));
        // City and state are expected saved as 'Salvador/Bahia', and the activities joined with
        // ';'.
        Assert.Equal(("Carla Dias", new DateTime(1992, 3, 4), "Feminino", "Bissexual", "Salvador/Bahia", "Tempo de qualidade", "Viajar;Música"),
            (pessoa.Nome, pessoa.DataNascimento, pessoa.Genero, pessoa.Orientacao, pessoa.CidadeEstado, pessoa.LinguagemDoAmorPrimaria, pessoa.AtividadesTempoLivre));

        // Logging in with the new account shows it works right after sign-up.
        await Entra(email);
    }

    [Fact]
    public async Task Cadastro_recusa_senhas_diferentes_menor_de_idade_e_email_repetido()
    {
        var existente = await CriaConta("Ana");
        await Inicia();
        await Ui(() => Clica(Botao(Pagina<LoginPage>(), "Registrar")));
        await EsperaPagina<CadastroStep01Page>();
        await Ui(() =>
        {
            var campos = Todos<EntryView>(Pagina<CadastroStep01Page>());
            Digita(campos[0], "Ana");
            // The existing account's email is typed on purpose: step 1 lets it through, and the
            // duplicate only surfaces when Concluir reaches the server.
            Digita(campos[1], existente);
            Digita(campos[2], Senha);
            // The extra 'x' makes the confirmation differ, which triggers the mismatch alert.
            Digita(campos[3], Senha + "x");
            Clica(Botao(Pagina<CadastroStep01Page>(), "Próximo"));
        });
        await EsperaLinha("ALERT: Aviso | As senhas não conferem.");

        await Ui(() =>
        {
            // Only the confirmation is retyped; the other entries keep their values.
            Digita(Todos<EntryView>(Pagina<CadastroStep01Page>())[3], Senha);
            Clica(Botao(Pagina<CadastroStep01Page>(), "Próximo"));
        });
        await EsperaPagina<CadastroStep02Page>();
        await Ui(() =>
        {
            // Today minus 17 years is under 18 whatever day the test runs, so Pular is refused;
            // 1990-01-01 below passes the check.
            Pagina<CadastroStep02Page>().FindByName<PickerDateView>("pickerDate").SelectedDate = DateTime.Today.AddYears(-17);
            Clica(Botao(Pagina<CadastroStep02Page>(), "Pular"));
        });
        await EsperaLinha("ALERT: Maior Idade | Este aplicativo só é permitido para maiores de 18 anos.");

        await Ui(() =>
        {
            Pagina<CadastroStep02Page>().FindByName<PickerDateView>("pickerDate").SelectedDate = new DateTime(1990, 1, 1);
            Clica(Botao(Pagina<CadastroStep02Page>(), "Pular"));
        });
        await EsperaPagina<CadastroStep04Page>();
        await Ui(() => Clica(Botao(Pagina<CadastroStep04Page>(), "Pular")));
        await EsperaPagina<CadastroStep05Page>();
        await Ui(() => Clica(Botao(Pagina<CadastroStep05Page>(), "Pular")));
        await EsperaPagina<CadastroStep06Page>();
        await Ui(() => Clica(Botao(Pagina<CadastroStep06Page>(), "Fazer isso depois")));
        await EsperaPagina<CadastroStep07Page>();
        // Offline, the sign-up says so and the page is left ready to try again.
        var servidor = Environment.GetEnvironmentVariable("MELNOLIX_API_URL");
        // Points the sign-up call at port 1 on loopback so it fails and shows the generic error
        // alert.
        Environment.SetEnvironmentVariable("MELNOLIX_API_URL", "http://127.0.0.1:1");
        try
        {
            await Ui(() => Botao(Pagina<CadastroStep07Page>(), "Concluir").Command.Execute(null));
            await EsperaLinha("ALERT: Erro | Ocorreu um erro inesperado. Por favor, tente novamente mais tarde.");
        }
        finally
        {
            // The other tests share this process's server setting.
            Environment.SetEnvironmentVariable("MELNOLIX_API_URL", servidor);
        }
        // The retry waits until IsBusy drops, so the failed attempt has finished; with the real
        // server restored it then hits the duplicate email.
        await Espera(() => !((ViewModels.CadastroViewModel)Pagina<CadastroStep07Page>().BindingContext).IsBusy, "not busy");
        await Ui(() => Botao(Pagina<CadastroStep07Page>(), "Concluir").Command.Execute(null));

        await EsperaLinha("ALERT: Ops! | Já existe uma conta com este email.\n\nVamos voltar e verificar todas informações novamente.");
        await EsperaPagina<LoginPage>();
    }

    [Fact]
    public async Task Desconectar_limpa_a_sessao_e_outra_conta_entra_em_seguida()
    {
        // SessaoSalva confirms a session was stored first, so its absence after Desconectar shows
        // that logout cleared it.
        await Entra(await CriaConta("Ana"));
        await SessaoSalva();
        await AbrePerfil();
        await Ui(() => Clica(Botao(Pagina<PerfilCasalPage>(), "Desconectar")));
        // The confirmation alert is logged and the flow still reaches LoginPage, so the test
        // expects the logout to go through.
        await EsperaLinha("ALERT: Sair? | Deseja desconectar da sua conta?");
        await EsperaPagina<LoginPage>();

        Assert.False(Preferences.Default.ContainsKey("pula_login"));
        Assert.Null(await SecureStorage.Default.GetAsync("access_token"));
        Assert.Null(OneSignal.ExternalId);
        // The session service is resolved and queried inside Ui; Unwrap flattens the nested Task,
        // and the stored User must be null after logout.
        Assert.Null((await Ui(() => Melnolix.Provider.ServicesProvider.GetService<Services.IControleSessaoUsuario>().ObtemSessaoUsuarioAsync()).Unwrap()).User);

        // A second account logs in straight away; a greeting naming only Bia shows nothing of
        // Ana's session remained.
        await Entra(await CriaConta("Bia"));
        await Espera(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Olá,\nBia"), "greeting of the second account");
    }

    [Fact]
    public async Task Deletar_conta_abre_a_pagina_da_conta_e_fechar_volta_ao_perfil()
    {
        await Entra(await CriaConta("Ana"));
        await AbrePerfil();
        await Ui(() => Clica(Botao(Pagina<PerfilCasalPage>(), "Deletar Conta")));
        await EsperaPagina<NavegadorWebView>();
        await EsperaLinha("WEB: https://account.example/Account/Manage/DeletePersonalData");

        await Ui(() => Clica(Botao(Pagina<NavegadorWebView>(), "Voltar")));
        // Closing the web view returns to the profile, the page that opened it.
        await EsperaPagina<PerfilCasalPage>();
    }

    [Fact]
    public async Task Um_401_renova_os_tokens_e_duas_renovacoes_recusadas_desconectam()
    {
        var email = await CriaConta("Ana");
        await Entra(email);
        var antigo = await SecureStorage.Default.GetAsync("access_token");
        // Bruno pairs meanwhile: the home shows him only if the refused call is sent again and
        // ends with its data.
        var codigo = Banco.Com(() => Banco.Pessoas.First(p => p.Email == email).CodigoPareamento);
        // Bruno's account posts Ana's pairing code, changing the couple data her home loads next.
        await Envia(await CriaConta("Bruno"), HttpMethod.Post, "casal/conexao", new { CodigoPareamento = codigo });

        // With Ana's access token gone from Banco the next call is refused, while her refresh
        // token still exists for the renewal.
        Banco.Com(() => Banco.Tokens.Remove(antigo));
        // Setting IsRefreshing starts the home's reload, the call that meets the refusal.
        await Ui(() => Todos<RefreshView>(Pagina<MainPage>())[0].IsRefreshing = true);
        await Espera(() => SecureStorage.Default.GetAsync("access_token").Result != antigo, "tokens renewed");
        var novo = await SecureStorage.Default.GetAsync("access_token");
        // The renewed token must map to an account on the server, not just differ from the old
        // one.
        Assert.NotNull(Banco.Com(() => Banco.ContaDoToken(novo)));
        await Espera(() => Saudacao().Text == "Olá,\nAna e Bruno", "home loaded after one pull");

        // Clearing both token sets makes the access token and its renewal fail; returning 0 gives
        // Banco.Com a value to hand back.
        Banco.Com(() => { Banco.Tokens.Clear(); Banco.TokensDeRenovacao.Clear(); return 0; });
        // Waiting for the previous refresh to end lets the next assignment change IsRefreshing
        // from false to true and start a new refresh.
        await Espera(() => !Todos<RefreshView>(Pagina<MainPage>())[0].IsRefreshing, "refresh done");
        await Ui(() => Todos<RefreshView>(Pagina<MainPage>())[0].IsRefreshing = true);
        await EsperaPagina<LoginPage>();
        // The failed renewal ends in logout: the skip flag and the refresh token must both be
        // gone.
        Assert.False(Preferences.Default.ContainsKey("pula_login"));
        Assert.Null(await SecureStorage.Default.GetAsync("refresh_token"));
    }

    /// <summary>
    /// Opens the couple profile by tapping the first IdentificacaoCasalView on the home, so
    /// MainPage must be on screen.
    /// </summary>
    protected async Task AbrePerfil()
    {
        await Ui(() => Toca(Todos<IdentificacaoCasalView>(Pagina<MainPage>())[0]));
        await EsperaPagina<PerfilCasalPage>();
    }

    /// <summary>
    /// Picker items are either strings or objects with a Nome property, and their text is compared
    /// with texto. First throws when no item matches, and an item with no Nome property fails on
    /// the null lookup.
    /// </summary>
    static void Escolhe(PickerItemsView lista, string texto) =>
        lista.SelectedItem = lista.ItemsSource.Cast<object>().First(i => (i as string ?? i.GetType().GetProperty("Nome")!.GetValue(i)) as string == texto);
}
