/*
 * UI tests for the slip-up and compliment boxes, reached from the home tab bar or the home
 * call-to-action through a choice page. Data is mostly seeded through the API with CriaVacilo and
 * CriaElogio, or edited directly with Banco.Com. After that the tests leave and reopen the list
 * page so its view model reloads. AbreCaixinha picks the box, and Vacilos or Elogios block until
 * the view model reports the expected count. Only then do the tests find cards by title through
 * CartaoDe or Cartao to tap, swipe or read them. Confirmation and refusal alerts are observed as
 * log lines through EsperaLinha.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Melnolix.Pages.Elogios;
using Melnolix.Pages.Vacilos;
using Melnolix.SDK.Controls;
using Melnolix.SDK.UI;
using Xunit;

namespace Melnolix.Tests;

/// <summary>Jobs 24–34: slip-ups (vacilos) and compliments (elogios).</summary>
public class VacilosTests : TesteDoApp
{
    /// <summary>
    /// Posts a slip-up as the given user and returns the string found under the response's data
    /// property, which the tests use as the new slip-up's id. The sentimento code is sent as
    /// ComoMeSenti, and the tests pair codes 1, 2, 3 and 9 with sadness, anger, disappointment and
    /// devaluation.
    /// </summary>
    async Task<string> CriaVacilo(string email, string titulo, int sentimento = 1)
    {
        var resposta = await Envia(email, HttpMethod.Post, "/api/vacilo", new { Titulo = titulo, DescricaoVacilo = $"Sobre {titulo}", ComoMeSenti = sentimento });
        return (await resposta.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("data").GetString();
    }

    async Task AbreCaixinha(string caixinha)
    {
        // Only taps the tab when starting from MainPage; after a PopAsync from a box the app is
        // already back on the choice page.
        if (App.CurrentPage is MainPage)
            await Ui(() => Toca(Todos<TabbarView>(Pagina<MainPage>())[0].FindByName<Image>("tabVacilos")));
        await EsperaPagina<SelecionarVaciloOuElogioPage>();
        // Among the views on the choice page that have gesture recognizers, the one at index 0
        // opens compliments and the one at index 1 opens slip-ups.
        var indice = caixinha == "vacilos" ? 1 : 0;
        await Ui(() => Toca(Todos<View>(App.CurrentPage).Where(v => v.GestureRecognizers.Count > 0).ElementAt(indice)));
    }

    async Task<VacilosPage> Vacilos(int quantos)
    {
        await EsperaPagina<VacilosPage>();
        // Counts recent and old lists together and requires LoadingCompleted, so a list that is
        // still loading is not mistaken for the expected count, including zero.
        await Espera(() => Pagina<VacilosPage>().BindingContext is VacilosViewModel vm && vm.LoadingCompleted && vm.Vacilos.Count + vm.VacilosAntigos.Count == quantos, $"{quantos} slip-ups");
        return Pagina<VacilosPage>();
    }

    /// <summary>
    /// Relies on visual order: the first CollectionView holds recent slip-ups and the second holds
    /// old ones.
    /// </summary>
    static (CollectionView Recentes, CollectionView Antigos) Listas(VacilosPage pagina) =>
        (Todos<CollectionView>(pagina)[0], Todos<CollectionView>(pagina)[1]);

    /// <summary>
    /// Finds the first item with that title in the list's source and hands it to Cartao; a missing
    /// title throws from First.
    /// </summary>
    static View CartaoDe(CollectionView lista, string titulo) =>
        Cartao(lista, lista.ItemsSource.Cast<Vacilo>().First(v => v.Titulo == titulo));

    [Fact]
    public async Task A_chamada_da_home_abre_a_escolha_entre_as_caixinhas()
    {
        var (ela, _) = await CasalPareado();
        await Entra(ela);
        // The call-to-action on MainPage opens the same choice page as the tab bar, and both boxes
        // are then checked from it in turn.
        await Ui(() => Toca(Todos<VaciloOuElogioCTAView>(Pagina<MainPage>())[0]));
        await EsperaPagina<SelecionarVaciloOuElogioPage>();
        await Ui(() => Toca(Todos<View>(App.CurrentPage).Where(v => v.GestureRecognizers.Count > 0).ElementAt(1)));
        await EsperaPagina<VacilosPage>();
        await Ui(() => App.Window.Page.Navigation.PopAsync());
        await EsperaPagina<SelecionarVaciloOuElogioPage>();
        await Ui(() => Toca(Todos<View>(App.CurrentPage).Where(v => v.GestureRecognizers.Count > 0).ElementAt(0)));
        await EsperaPagina<ElogioPage>();
    }

    [Fact]
    public async Task Vacilos_recentes_e_antigos_com_pontos_ou_o_aviso_de_nenhum()
    {
        var (ela, ele) = await CasalPareado();
        await Entra(ela);
        await AbreCaixinha("vacilos");
        var pagina = await Vacilos(0);
        // With nothing seeded, the empty text must become visible once loading has finished.
        await Espera(() => Rotulo(pagina, "Uffa! Nenhum vacilo cadastrado").IsVisible, "empty text");

        var expirado = await CriaVacilo(ela, "Primeiro");
        var resolvido = await CriaVacilo(ele, "Segundo");
        await CriaVacilo(ela, "Terceiro");
        await CriaVacilo(ele, "Quarto");
        Banco.Com(() =>
        {
            var vacilos = Banco.Vacilos.Where(v => v.CasalId == CasalDe(ela)).ToList();
            // Shifts each DataCadastro by its position in the list (0 to 3 minutes) so the four
            // slip-ups no longer share a creation time and sort in a fixed order.
            vacilos.ForEach(v => v.DataCadastro = v.DataCadastro.AddMinutes(vacilos.IndexOf(v)));
            // Primeiro gets an expiry date of yesterday and Segundo is marked resolved, so the
            // page shows an expired, a resolved and two open entries.
            vacilos.Single(v => v.Id == expirado).DataExpiracaoVacilo = DateTime.Now.AddDays(-1);
            vacilos.Single(v => v.Id == resolvido).Resolvido = true;
            return 0;
        });
        // Leaves and reopens the box because the database edits above happen outside the UI.
        await Ui(() => App.Window.Page.Navigation.PopAsync());
        await AbreCaixinha("vacilos");
        pagina = await Vacilos(4);

        var (recentes, antigos) = Listas(pagina);
        // The recent list is expected newest first, while the expired Primeiro is the only old
        // one.
        Assert.Equal(["Quarto", "Terceiro", "Segundo"], recentes.ItemsSource.Cast<Vacilo>().Select(v => v.Titulo));
        Assert.Equal(["Primeiro"], antigos.ItemsSource.Cast<Vacilo>().Select(v => v.Titulo));
        var pontos = await Ui(() => new[] { CartaoDe(antigos, "Primeiro"), CartaoDe(recentes, "Segundo"), CartaoDe(recentes, "Terceiro") }
            .Select(c => Todos<Label>(c).Last()).Select(l => (l.Text, l.TextColor.ToArgbHex())).ToList());
        // Each card's last label holds its points: -150 for the expired one, +20 for the resolved
        // one and 0 for an open one, each with its own text color.
        Assert.Equal([("-150 pts", "#FF4646"), ("+20 pts", Colors.LightGreen.ToArgbHex()), ("0 pts", "#FFFFFF")], pontos);
        // Segundo and Terceiro differ in author and in resolved state, and their cards are
        // expected to have different frame backgrounds.
        Assert.Equal(["#7D20A0", "#56166E"], await Ui(() => new[] { "Segundo", "Terceiro" }.Select(t => Todos<Frame>(CartaoDe(recentes, t))[0].BackgroundColor.ToArgbHex()).ToList()));
        // The fourth label of the resolved card carries formatted text that must contain
        // Concluído.
        Assert.Contains("Concluído", await Ui(() => Todos<Label>(CartaoDe(recentes, "Segundo"))[3].FormattedText.ToString()));
    }

    [Fact]
    public async Task Registrar_vacilo_pelo_formulario_e_o_parceiro_tambem_o_ve()
    {
        var (ela, ele) = await CasalPareado();
        await Entra(ela);
        await AbreCaixinha("vacilos");
        await Vacilos(0);
        // On VacilosPage the first view with a gesture recognizer opens the form for a new
        // slip-up.
        await Ui(() => Toca(Todos<View>(App.CurrentPage).First(v => v.GestureRecognizers.Count > 0)));
        await EsperaPagina<CriarVaciloPage>();

        await Ui(() =>
        {
            var pagina = Pagina<CriarVaciloPage>();
            Digita(Todos<EntryView>(pagina)[0], "Esqueceu o aniversário");
            Todos<Editor>(pagina)[0].Text = "Nem uma mensagem";
            Clica(Botao(pagina, "Enviar vacilo"));
        });
        // Title and description alone are not enough; without a chosen feeling the form shows the
        // error text and stays open.
        await Espera(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Preencha todos os campos"), "error text");

        await Ui(() =>
        {
            var pagina = Pagina<CriarVaciloPage>();
            // Picking a feeling updates the description label right away, before anything is sent.
            pagina.FindByName<PickerItemsView>("sentimentoPicker").SelectedItem = "Decepção";
            Assert.Equal("Decepções frequentes podem erodir a confiança e o carinho na relação.", pagina.FindByName<Label>("lblDescricaoSentimento").Text);
            Clica(Botao(pagina, "Enviar vacilo"));
        });
        await Vacilos(1);
        var vacilo = Banco.Com(() => Banco.Vacilos.Single(v => v.CasalId == CasalDe(ele)));
        // Disappointment is stored as code 3, with the signed-in user as origin and the partner as
        // destination.
        Assert.Equal(("Esqueceu o aniversário", "Nem uma mensagem", 3, PessoaDe(ela), PessoaDe(ele)),
            (vacilo.Titulo, vacilo.DescricaoVacilo, vacilo.ComoMeSenti, vacilo.PessoaIdOrigem, vacilo.PessoaIdDestino));

        // Opened again, the form shows no feeling and no error, and a second report is sent.
        await Ui(() => Toca(Todos<View>(App.CurrentPage).First(v => v.GestureRecognizers.Count > 0)));
        await EsperaPagina<CriarVaciloPage>();
        // Reopening the form must clear the chosen feeling to null and must hide the earlier error
        // text.
        Assert.Equal((null, false), await Ui(() => (Pagina<CriarVaciloPage>().FindByName<PickerItemsView>("sentimentoPicker").SelectedItem,
            Todos<Label>(App.CurrentPage).Any(l => l.Text == "Preencha todos os campos"))));
        await Ui(() =>
        {
            var pagina = Pagina<CriarVaciloPage>();
            Digita(Todos<EntryView>(pagina)[0], "De novo");
            Todos<Editor>(pagina)[0].Text = "Outra vez";
            pagina.FindByName<PickerItemsView>("sentimentoPicker").SelectedItem = "Decepção";
            Clica(Botao(pagina, "Enviar vacilo"));
        });
        await Vacilos(2);
    }

    [Fact]
    public async Task Detalhe_do_vacilo_e_o_botao_de_resolver_so_para_quem_criou()
    {
        var (ela, ele) = await CasalPareado();
        // Codes 1 and 9 are seeded so that both feeling labels, sadness and devaluation, are
        // checked.
        await CriaVacilo(ela, "Meu", 1);
        await CriaVacilo(ele, "Dele", 9);
        await Entra(ela);
        await AbreCaixinha("vacilos");
        var pagina = await Vacilos(2);

        await Ui(() => Toca(CartaoDe(Listas(pagina).Recentes, "Meu")));
        await EsperaPagina<VaciloDetalhePage>();
        var detalhe = await Ui(() => Pagina<VaciloDetalhePage>());
        // For the creator's own slip-up the resolve grid is visible, next to the title, the
        // description and the feeling label.
        Assert.Equal(("Meu", "Sobre Meu", "Eu Senti: Tristeza", true), await Ui(() => (detalhe.FindByName<Label>("lblTitulo").Text,
            detalhe.FindByName<Label>("lblDescricao").Text, detalhe.FindByName<Label>("lblComoMeSenti").Text, detalhe.FindByName<Grid>("GridPodeResolverVacilos").IsVisible)));
        Assert.StartsWith("Explicação sobre o sentimento:\n\nA tristeza persistente", await Ui(() => detalhe.FindByName<Label>("lblExplicacaoSentimento").Text));

        await Ui(() => App.Window.Page.Navigation.PopAsync());
        pagina = await Vacilos(2);
        await Ui(() => Toca(CartaoDe(Listas(pagina).Recentes, "Dele")));
        // Waits until the detail page shows the partner's title before reading its fields.
        await Espera(() => Pagina<VaciloDetalhePage>().FindByName<Label>("lblTitulo").Text == "Dele", "partner's slip-up");
        // For the partner's slip-up the resolve grid must be hidden, so only the creator can
        // resolve.
        Assert.False(await Ui(() => detalhe.FindByName<Grid>("GridPodeResolverVacilos").IsVisible));
        Assert.Equal("Eu Senti: Desvalorização", await Ui(() => detalhe.FindByName<Label>("lblComoMeSenti").Text));
    }

    [Fact]
    public async Task Resolver_vacilo_e_nao_resolver_de_novo()
    {
        var (ela, _) = await CasalPareado();
        await CriaVacilo(ela, "Atrasei");
        await Entra(ela);
        await AbreCaixinha("vacilos");
        var pagina = await Vacilos(1);

        // Opens the card and taps the first image inside the resolve grid; it is used twice, for
        // the first resolve and again after it.
        async Task Resolve()
        {
            await Ui(() => Toca(CartaoDe(Listas(pagina).Recentes, "Atrasei")));
            await EsperaPagina<VaciloDetalhePage>();
            await Ui(() => Toca(Todos<Image>(Pagina<VaciloDetalhePage>().FindByName<Grid>("GridPodeResolverVacilos"))[0]));
        }
        await Resolve();
        await EsperaLinha("ALERT: Resolver | Deseja resolver este vacilo?\n\nVocês realmente se entenderam sobre a questão?");
        await EsperaPagina<VacilosPage>();
        // Waits for the view model's single item to turn resolved after the confirmation and the
        // return to the list.
        await Espera(() => ((VacilosViewModel)pagina.BindingContext).Vacilos.Single().Resolvido, "resolved");
        // Resolving adds 20 to the couple's ranking total, matching the +20 shown on resolved
        // cards.
        Assert.Equal(20, Banco.Com(() => Banco.Ranking(CasalDe(ela)).Total));

        await Resolve();
        // A second attempt on the same slip-up is refused with an already-resolved alert instead
        // of asking again.
        await EsperaLinha("ALERT: Aguas passadas! | Este vacilo já foi resolvido.");
    }

    [Fact]
    public async Task Apagar_vacilo_proprio_mesmo_antigo_e_nao_o_do_parceiro()
    {
        var (ela, ele) = await CasalPareado();
        await CriaVacilo(ela, "Antigo");
        await CriaVacilo(ele, "Dele");
        await CriaVacilo(ela, "Dois");
        await CriaVacilo(ela, "Tres");
        // Moves Antigo's creation back one day so it lands in the old list, which shows that age
        // does not stop its creator from deleting it.
        Banco.Com(() => { var v = Banco.Vacilos.Single(x => x.Titulo == "Antigo" && x.CasalId == CasalDe(ela)); v.DataCadastro = v.DataCadastro.AddDays(-1); return 0; });
        await Entra(ela);
        await AbreCaixinha("vacilos");
        var pagina = await Vacilos(4);

        await Ui(() => Desliza(CartaoDe(Listas(pagina).Recentes, "Dele")));
        // Swiping the partner's card is refused with an alert, and the count stays at four.
        await EsperaLinha("ALERT: Não permitido | Somente a pessoa quem criou, pode apagar.");

        await Ui(() => Desliza(CartaoDe(Listas(pagina).Antigos, "Antigo")));
        await EsperaLinha("ALERT: Apagar | Deseja realmente remover este vacilo?");
        await Vacilos(3);
        // The partner's id is used on purpose: the couple's remaining three titles are read in
        // alphabetical order.
        Assert.Equal(["Dele", "Dois", "Tres"], Banco.Com(() => Banco.Vacilos.Where(v => v.CasalId == CasalDe(ele)).Select(v => v.Titulo).Order().ToList()));
    }

    [Fact]
    public async Task Nossa_opiniao_sobre_o_vacilo_e_a_avaliacao()
    {
        var (ela, _) = await CasalPareado();
        // Code 2 is expected to appear as Raiva in the explanation page's assessment.
        await CriaVacilo(ela, "Gritei", 2);
        await Entra(ela);
        await AbreCaixinha("vacilos");
        var pagina = await Vacilos(1);
        await Ui(() => Toca(CartaoDe(Listas(pagina).Recentes, "Gritei")));
        await EsperaPagina<VaciloDetalhePage>();
        await Ui(() => Clica(Botao(App.CurrentPage, "Veja nossa opinião sobre o assunto")));
        await EsperaPagina<MelnolixExplicaPage>();

        // The assessment text loads after the page appears, so the test waits for it to start with
        // the quoted title.
        await Espera(() => Pagina<MelnolixExplicaPage>().FindByName<Label>("lblAvaliacao").Text.StartsWith("Sobre \"Gritei\""), "explanation");
        Assert.Contains("Raiva", await Ui(() => Pagina<MelnolixExplicaPage>().FindByName<Label>("lblAvaliacao").Text));
        // Answering Não to the assessment leads to the feedback page.
        await Ui(() => Clica(Botao(App.CurrentPage, "Não")));
        await EsperaPagina<FornecerFeedBackPage>();
    }

    async Task<ElogioPage> Elogios(int quantos)
    {
        await EsperaPagina<ElogioPage>();
        // Elogios stays null until loaded, and the null-conditional comparison keeps the wait
        // going until then, so Elogios(0) only passes on a loaded empty list.
        await Espera(() => ((ElogioViewModel)Pagina<ElogioPage>().BindingContext).Elogios?.Count == quantos, $"{quantos} compliments");
        return Pagina<ElogioPage>();
    }

    async Task CriaElogio(string email, string titulo) =>
        await Envia(email, HttpMethod.Post, "/api/elogio", new { Titulo = titulo, Descricao = $"Obrigado por {titulo}" });

    [Fact]
    public async Task Elogios_listados_ou_o_aviso_de_nenhum()
    {
        var (ela, ele) = await CasalPareado();
        await Entra(ela);
        await AbreCaixinha("elogios");
        var pagina = await Elogios(0);
        await Espera(() => Rotulo(pagina, "Ahh! Nenhum elogio cadastrado. Vamos mudar isso?").IsVisible, "empty text");

        await CriaElogio(ele, "O jantar");
        await Ui(() => App.Window.Page.Navigation.PopAsync());
        await AbreCaixinha("elogios");
        pagina = await Elogios(1);
        Assert.False(await Ui(() => Rotulo(pagina, "Ahh! Nenhum elogio cadastrado. Vamos mudar isso?").IsVisible));
        // Reads every label on the first compliment's card; the first three must be the two test
        // users' names and the bullet-prefixed title.
        var cartao = await Ui(() => Todos<Label>(Cartao(Todos<CollectionView>(pagina)[0], ((ElogioViewModel)pagina.BindingContext).Elogios[0])).Select(l => l.Text).ToList());
        Assert.Equal(["Bruno", "Ana", "• O jantar"], cartao.Take(3));
    }

    [Fact]
    public async Task Fazer_elogio_pelo_formulario()
    {
        var (ela, ele) = await CasalPareado();
        await Entra(ela);
        await AbreCaixinha("elogios");
        await Elogios(0);
        await Ui(() => Toca(Todos<View>(App.CurrentPage).First(v => v.GestureRecognizers.Count > 0)));
        await EsperaPagina<CriarElogioPage>();

        await Ui(() =>
        {
            // Only the title is filled first, so sending must show the error text and keep the
            // form open.
            Digita(Todos<EntryView>(App.CurrentPage)[0], "Cuidou de mim");
            Clica(Botao(App.CurrentPage, "Enviar elogio"));
        });
        await Espera(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Preencha todos os campos"), "error text");
        await Ui(() =>
        {
            Todos<Editor>(App.CurrentPage)[0].Text = "Quando fiquei doente";
            Clica(Botao(App.CurrentPage, "Enviar elogio"));
        });
        await Elogios(1);
        await Ui(() => Toca(Todos<View>(App.CurrentPage).First(v => v.GestureRecognizers.Count > 0)));
        await EsperaPagina<CriarElogioPage>();
        // A reopened form must not keep the previous error text.
        Assert.False(await Ui(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Preencha todos os campos")));
        var elogio = Banco.Com(() => Banco.Elogios.Single(e => e.CasalId == CasalDe(ele)));
        // The compliment is stored with the signed-in user as origin and the partner as
        // destination.
        Assert.Equal(("Cuidou de mim", "Quando fiquei doente", PessoaDe(ela), PessoaDe(ele)), (elogio.Titulo, elogio.Descricao, elogio.PessoaIdOrigem, elogio.PessoaIdDestino));
    }

    [Fact]
    public async Task Detalhe_do_elogio()
    {
        var (ela, ele) = await CasalPareado();
        await CriaElogio(ele, "O jantar");
        // Fixes the creation time so the date label can be checked as an exact day/month/year
        // hour:minute string.
        Banco.Com(() => Banco.Elogios.Single(e => e.CasalId == CasalDe(ela)).DataCadastro = new DateTime(2026, 12, 1, 21, 19, 0));
        await Entra(ela);
        await AbreCaixinha("elogios");
        var pagina = await Elogios(1);
        await Ui(() => Toca(Cartao(Todos<CollectionView>(pagina)[0], ((ElogioViewModel)pagina.BindingContext).Elogios[0])));
        await EsperaPagina<ElogioDetalhePage>();
        Assert.Equal(("O jantar", "Obrigado por O jantar", "01/12/2026 21:19"), await Ui(() =>
            (App.CurrentPage.FindByName<Label>("lblTitulo").Text, App.CurrentPage.FindByName<Label>("lblDescricao").Text, App.CurrentPage.FindByName<Label>("lblData").Text)));
    }

    [Fact]
    public async Task Apagar_elogio()
    {
        var (ela, _) = await CasalPareado();
        await CriaElogio(ela, "O jantar");
        await Entra(ela);
        await AbreCaixinha("elogios");
        var pagina = await Elogios(1);
        // Swiping the card asks for confirmation, after which the list and the database must both
        // be empty.
        await Ui(() => Desliza(Cartao(Todos<CollectionView>(pagina)[0], ((ElogioViewModel)pagina.BindingContext).Elogios[0])));
        await EsperaLinha("ALERT: Apagar | Deseja realmente remover este vacilo?");
        await Elogios(0);
        Assert.Empty(Banco.Com(() => Banco.Elogios.Where(e => e.CasalId == CasalDe(ela)).ToList()));
    }
}
