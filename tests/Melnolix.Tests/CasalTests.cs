/*
 * Drives the home page, couple pairing, the three profile tabs, photo upload and the couple
 * timeline. Accounts, goals and other records are made through the server first, then the app is
 * used through its views. Checks read visible labels, bound view models and the server's data
 * through Banco.Com. They also read the ALERT, TOAST and POPUP lines the app writes to App.Output.
 */
using Melnolix.SDK.Controls;
using Melnolix.SDK.Controls.PinView;
using Melnolix.SDK.UI;
using Xunit;

namespace Melnolix.Tests;

/// <summary>Jobs 9–17: home, couple pairing, profiles, photo, timeline.</summary>
public class CasalTests : TesteDoApp
{
    [Fact]
    public async Task Home_mostra_o_casal_pontos_artigos_metas_e_parceiros_e_atualiza_ao_puxar()
    {
        var (ela, _) = await CasalPareado();
        await CriaMeta(ela, "Viagem");
        await Entra(ela);

        await Espera(() => Saudacao().Text == "Olá,\nAna e Bruno", "greeting");
        await Espera(() => Rotulo(Pagina<MainPage>(), "Pontos: 0") != null, "points");
        // All four values are read in one UI step, so they come from the same state of the page;
        // artigos is null if the view model is not ArtigosViewModel.
        var (artigos, metas, parceiros, banner) = await Ui(() => (
            Todos<ArtigosView>(Pagina<MainPage>())[0].BindingContext is ArtigosViewModel a ? a.ArtigosMainPage.Select(x => x.Titulo).ToList() : null,
            Todos<MetasDoCasalView>(Pagina<MainPage>())[0].IsVisible,
            ((IEnumerable<Categoria>)Todos<ParceirosView>(Pagina<MainPage>())[0].FindByName<CollectionView>("collectionParceiros").ItemsSource).Select(c => c.Descricao).ToList(),
            Rotulo(Pagina<MainPage>(), "Conecte agora mesmo com seu amor").Parent is VisualElement b && b.IsVisible));
        // Counts distinct non-empty titles, so at least three different article titles must be
        // present.
        Assert.Equal(3, artigos.Distinct().Count(t => t.Length > 0));
        Assert.True(metas);
        Assert.Equal(["Restaurantes", "Passeios", "Hotéis"], parceiros);
        Assert.False(banner);
        Assert.Contains("Viagem", await Ui(() => Todos<Label>(Pagina<MainPage>()).Select(l => l.Text).ToList()));

        await CriaMeta(ela, "Carro");
        // Setting IsRefreshing runs the refresh as a pull does; the goal posted after login only
        // appears after it.
        await Ui(() => Todos<RefreshView>(Pagina<MainPage>())[0].IsRefreshing = true);
        await Espera(() => Todos<Label>(Pagina<MainPage>()).Any(l => l.Text == "Carro"), "goal made since");
    }

    [Fact]
    public async Task Sem_par_a_home_mostra_o_convite_e_a_barra_fica_apagada_e_parada()
    {
        await Entra(await CriaConta("Ana"));
        await Espera(() => Saudacao().Text == "Olá,\nAna", "greeting");
        await Ui(() =>
        {
            var pagina = Pagina<MainPage>();
            Assert.True(((VisualElement)Rotulo(pagina, "Conecte agora mesmo com seu amor").Parent).IsVisible);
            Assert.False(Todos<MetasDoCasalView>(pagina)[0].IsVisible);
            Assert.False(Todos<VaciloOuElogioCTAView>(pagina)[0].IsVisible);
            var barra = Todos<TabbarView>(pagina)[0];
            foreach (var aba in new[] { "tabMetas", "tabVacilos", "tabCalendario" })
            {
                Assert.Equal(0.2, barra.FindByName<Image>(aba).Opacity);
                Toca(barra.FindByName<Image>(aba));
            }
        });
        // Gives any navigation from the taps time to happen; still being on MainPage shows that
        // none of the tabs opened a page.
        await Task.Delay(300);
        Assert.IsType<MainPage>(App.CurrentPage);
    }

    [Fact]
    public async Task Detalhes_dos_pontos_abrem_num_alerta()
    {
        var (ela, _) = await CasalPareado();
        await CriaMeta(ela, "Viagem", 1000, 250);
        await Entra(ela);
        await Espera(() => Todos<Label>(Pagina<MainPage>()).Any(l => l.Text == "Pontos: 250"), "points");
        await Ui(() => Toca(Rotulo(Pagina<MainPage>(), "Pontos: 250")));
        await EsperaLinha("ALERT: Detalhes | Vacilos resolvidos: 0 (+0)\nVacilos expirados: 0 (-0)\nLançamentos nas metas: 1 (+250)");
    }

    [Fact]
    public async Task O_icone_do_menu_abre_e_fecha_o_menu_lateral()
    {
        await Entra(await CriaConta("Ana"));
        var icone = await Ui(() => Todos<Image>(Todos<IdentificacaoCasalView>(Pagina<MainPage>())[0]).First(i => i.GestureRecognizers.Count > 0));
        await Ui(() => Toca(icone));
        Assert.True(await Ui(() => ((Shell)App.Window.Page).FlyoutIsPresented));
        await Ui(() => Toca(icone));
        Assert.False(await Ui(() => ((Shell)App.Window.Page).FlyoutIsPresented));
    }

    [Fact]
    public async Task A_barra_abre_metas_vacilos_e_calendario()
    {
        var (ela, _) = await CasalPareado();
        await Entra(ela);
        // After each tab, the test pops back to MainPage so Pagina<MainPage>() can cast the
        // current page again.
        foreach (var (aba, pagina) in new[] { ("tabMetas", typeof(MetasCasalPage)), ("tabVacilos", typeof(SelecionarVaciloOuElogioPage)), ("tabCalendario", typeof(CalendarViewPage)) })
        {
            await Ui(() => Toca(Todos<TabbarView>(Pagina<MainPage>())[0].FindByName<Image>(aba)));
            await Espera(() => App.CurrentPage.GetType() == pagina, pagina.Name);
            await Ui(() => App.Window.Page.Navigation.PopAsync());
            await EsperaPagina<MainPage>();
        }
    }

    [Fact]
    public async Task Onboarding_so_no_primeiro_inicio()
    {
        await Entra(await CriaConta("Ana"));
        Assert.Contains("POPUP: OnboardingPopUp", App.Output);

        await Inicia();
        await EsperaPagina<MainPage>();
        await Task.Delay(500);
        Assert.DoesNotContain("POPUP: OnboardingPopUp", App.Output);
    }

    [Fact]
    public async Task Conectar_com_o_codigo_do_parceiro_forma_o_casal()
    {
        var ela = await CriaConta("Ana");
        var ele = await CriaConta("Bruno");
        var (meuCodigo, codigoDele) = Banco.Com(() => (Banco.Pessoas.First(p => p.Email == ela).CodigoPareamento, Banco.Pessoas.First(p => p.Email == ele).CodigoPareamento));
        await Entra(ela);
        await Ui(() => Toca((View)Rotulo(Pagina<MainPage>(), "Conecte agora mesmo com seu amor").Parent));
        await EsperaPagina<ConectarCasalPage>();

        // Writes the code into the first Entry inside the PINView and clicks the connect button.
        async Task Conecta(string codigo)
        {
            await Ui(() =>
            {
                Todos<Entry>(Pagina<ConectarCasalPage>().FindByName<PINView>("PinView"))[0].Text = codigo;
                Clica(Botao(Pagina<ConectarCasalPage>(), "Conectar Contas"));
            });
        }
        await Conecta(meuCodigo);
        await EsperaLinha("ALERT: Aviso | Não é possível utilizar o seu próprio código. O Código deve ser do seu parceiro(a).");
        await Conecta("");
        await EsperaLinha("ALERT: Aviso | Digite o Código de pareamento do seu amor para continuar");
        // Uses "000000", or "000001" when "000000" is the partner's code, so the code sent always
        // differs from his.
        await Conecta("000000" == codigoDele ? "000001" : "000000");
        await EsperaLinha("ALERT: Ops! | Não foi possível conectar as contas. Verifique se o número da pessoa está disponível.");

        await Conecta(codigoDele);
        await EsperaPagina<CasalConectadoComSucesso>();
        await Ui(() => Clica(Todos<Button>(Pagina<CasalConectadoComSucesso>())[0]));
        await EsperaPagina<MainPage>();
        await Espera(() => Saudacao().Text == "Olá,\nAna e Bruno", "greeting with the partner");
        Assert.Equal(CasalDe(ela), CasalDe(ele));
    }

    [Fact]
    public async Task Perfis_eu_nos_e_meu_amor()
    {
        var (ela, _) = await CasalPareado();
        await Entra(ela);
        await Ui(() => Toca(Todos<IdentificacaoCasalView>(Pagina<MainPage>())[0]));
        await EsperaPagina<PerfilCasalPage>();
        var codigo = Banco.Com(() => Banco.Pessoas.First(p => p.Email == ela).CodigoPareamento);

        string Mostrado(PerfilCasalPage p) => string.Join("|", Todos<Label>(p).Where(l => l.IsVisible && !string.IsNullOrEmpty(l.Text)).Select(l => l.Text));
        var eu = await Ui(() => Mostrado(Pagina<PerfilCasalPage>()));
        Assert.Contains($"Ana|{codigo}", eu);
        // The birth date sent by CriaConta shows as 10/05/1995, and its "Cozinhar;Viajar"
        // activities show as two labels.
        Assert.Contains("Data especial:|10/05/1995|Linguagem do amor:|Tempo de qualidade|Atividades no tempo livre:|Cozinhar|Viajar", eu);

        await Ui(() => Clica(Botao(Pagina<PerfilCasalPage>(), "Nós")));
        Assert.Contains("Ana e Bruno", await Ui(() => Mostrado(Pagina<PerfilCasalPage>())));
        Assert.Contains("Data especial:|Não informado", await Ui(() => Mostrado(Pagina<PerfilCasalPage>())));

        await Ui(() => Clica(Botao(Pagina<PerfilCasalPage>(), "Meu Amor")));
        Assert.Contains("Bruno|", await Ui(() => Mostrado(Pagina<PerfilCasalPage>())));
    }

    [Fact]
    public async Task Trocar_a_foto_envia_ao_servidor_e_aparece_no_proximo_perfil()
    {
        var (ela, _) = await CasalPareado();
        await Entra(ela);
        var foto = Path.Combine(Pasta, "foto.jpg");
        File.WriteAllBytes(foto, [1, 2, 3, 4]);
        App.PhotoToPick = foto;

        // Chooses the profile tab, queues the album answer, then taps the photo.
        async Task TrocaFoto(string perfil)
        {
            await Ui(() => Clica(Botao(Pagina<PerfilCasalPage>(), perfil)));
            App.SheetAnswers.Enqueue("Selecionar do album");
            await Ui(() => Toca(Pagina<PerfilCasalPage>().FindByName<View>("imgFotoPerfil")));
        }
        await Ui(() => Toca(Todos<IdentificacaoCasalView>(Pagina<MainPage>())[0]));
        await EsperaPagina<PerfilCasalPage>();
        await TrocaFoto("Eu");
        await EsperaLinha("TOAST: Sucesso! Sua foto será atualziada em breve");
        var url = Banco.Com(() => Banco.Pessoas.First(p => p.Email == ela).UrlFotoPerfil);
        Assert.StartsWith(await Servidores.Url(), url);
        Assert.Equal([1, 2, 3, 4], (await Http.GetByteArrayAsync(url)));

        await Ui(() => App.Window.Page.Navigation.PopAsync());
        // Waits until the saved user context holds the new URL before the profile is opened again,
        // so the page reads the updated session.
        await Espera(() => Melnolix.App.GetUserContext().Casal.Pessoa1.UrlFotoPerfil == url, "session reloaded");
        await Ui(() => Toca(Todos<IdentificacaoCasalView>(Pagina<MainPage>())[0]));
        await EsperaPagina<PerfilCasalPage>();
        await Espera(() => ((PerfilCasalViewModel)Pagina<PerfilCasalPage>().BindingContext).UrlFotoSelecionada == url, "server photo shown");

        // Cleared so the second toast wait cannot match the first toast.
        App.Output.Clear();
        await TrocaFoto("Nós");
        await EsperaLinha("TOAST: Sucesso! Sua foto será atualziada em breve");
        Assert.NotNull(Banco.Com(() => Banco.Casais.First(c => c.Id == CasalDe(ela)).UrlFotoCasal));
    }

    [Fact]
    public async Task Linha_do_tempo_do_casal_mostra_o_que_os_dois_criaram()
    {
        var (ela, ele) = await CasalPareado();
        await CriaMeta(ela, "Viagem");
        // Only the goal's timeline row exists at this point, so Single finds it; it gets a fixed
        // DataCadastro so the time shown on its card is known.
        Banco.Com(() => Banco.Timeline.Single(t => t.CasalId == CasalDe(ela)).DataCadastro = new DateTime(2026, 12, 1, 21, 19, 0));
        await Envia(ele, HttpMethod.Post, "/api/vacilo", new { Titulo = "Esqueci o jantar", DescricaoVacilo = "Cheguei tarde", ComoMeSenti = 1 });
        await Entra(ela);
        await Ui(() => Toca(Todos<IdentificacaoCasalView>(Pagina<MainPage>())[0]));
        await EsperaPagina<PerfilCasalPage>();
        await Ui(() => Clica(Botao(Pagina<PerfilCasalPage>(), "Nós")));

        var linha = await Ui(() => Pagina<PerfilCasalPage>().FindByName<TimeLineView>("timeLineView"));
        await Espera(() => ((TimelineViewModel)linha.BindingContext).TimelineItems?.Count == 2, "timeline");
        var itens = await Ui(() => ((TimelineViewModel)linha.BindingContext).TimelineItems.Select(i => (i.PessoaNome, i.Observacao)).ToList());
        Assert.Equal([("Bruno", "Esqueci o jantar"), ("Ana", "Viagem")], itens);
        // The first label of the card for the second item (Ana's goal) shows the fixed
        // DataCadastro as day/abbreviated month and hours:minutes.
        Assert.Equal("01/dez. 21:19", await Ui(() => Todos<Label>(Cartao(Todos<CollectionView>(linha)[0], ((TimelineViewModel)linha.BindingContext).TimelineItems[1]))[0].Text));
        // On the "Nós" tab, both the timeline view and its parent are visible.
        Assert.True(await Ui(() => linha.IsVisible && ((VisualElement)linha.Parent).IsVisible));
    }
}
