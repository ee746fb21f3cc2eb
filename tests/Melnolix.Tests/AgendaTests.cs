/*
 * Drives the app's wish list and calendar screens the way a person would, after setting up data
 * directly on the server. Each test pairs two new accounts, creates the partner's data through
 * authorized API calls, then logs one account in and moves around by tapping views and clicking
 * buttons on the UI thread. The page's bound view model holds its list, which is null until
 * loaded. So waits use `?.`, and a condition that throws counts as not met yet. Each result is
 * checked on screen and also against the server, either through Banco.Com or through an API call.
 */
using System.Net.Http.Json;
using Melnolix.SDK.Controls;
using Melnolix.SDK.UI;
using Xunit;

namespace Melnolix.Tests;

/// <summary>Jobs 42–47: wish list and calendar.</summary>
public class AgendaTests : TesteDoApp
{
    /// <summary>
    /// Opens the wish list: taps the home greeting to open PerfilCasalPage, picks the profile tab
    /// by its button text ("Eu" or "Meu Amor"), then taps the view named bannerWishList. It waits
    /// for each page before the next step because navigation ends after the tap returns.
    /// </summary>
    async Task AbreWishlist(string perfil)
    {
        await Ui(() => Toca(Todos<IdentificacaoCasalView>(Pagina<MainPage>())[0]));
        await EsperaPagina<PerfilCasalPage>();
        await Ui(() => Clica(Botao(App.CurrentPage, perfil)));
        await Ui(() => Toca(App.CurrentPage.FindByName<View>("bannerWishList")));
        await EsperaPagina<WishListPage>();
    }

    /// <summary>
    /// Casts the current page's BindingContext, so it only works while WishListPage is shown;
    /// elsewhere the cast throws, which Espera treats as not met.
    /// </summary>
    List<WishItem> Itens() => ((WishListViewModel)App.CurrentPage.BindingContext).WishList;

    /// <summary>
    /// Posts as the given account, so the item belongs to that person's list.
    /// </summary>
    async Task CriaDesejo(string email, string nome, string link) =>
        await Envia(email, HttpMethod.Post, "/api/wish/", new { Descricao = nome, Link = link });

    [Fact]
    public async Task Lista_de_desejos_minha_e_do_meu_amor_ou_os_avisos_de_vazia()
    {
        // She has no items and he has one. Her own empty list shows the invitation text with the
        // add banner visible; his list shows the other text with the add banner hidden.
        var (ela, ele) = await CasalPareado();
        await CriaDesejo(ele, "Relógio", "https://loja.example/relogio");
        await Entra(ela);

        await AbreWishlist("Eu");
        await Espera(() => Itens()?.Count == 0, "empty own list");
        Assert.Equal(("Cadastre aqui todos os presentes que deseja ganhar do seu amor", true),
            await Ui(() => (((WishListViewModel)App.CurrentPage.BindingContext).TextoItemsNaoCadastrados, Todos<BannerDivisorView>(App.CurrentPage)[0].IsVisible)));

        // Goes back to the profile page so the "Meu Amor" tab can be chosen.
        await Ui(() => App.Window.Page.Navigation.PopAsync());
        await EsperaPagina<PerfilCasalPage>();
        await Ui(() => Clica(Botao(App.CurrentPage, "Meu Amor")));
        await Ui(() => Toca(App.CurrentPage.FindByName<View>("bannerWishList")));
        await EsperaPagina<WishListPage>();
        await Espera(() => Itens()?.SingleOrDefault()?.Descricao == "Relógio", "partner's list");
        Assert.Equal(("Seu amor ainda não cadastrou nada. (sorte né rs)", false),
            await Ui(() => (((WishListViewModel)App.CurrentPage.BindingContext).TextoItemsNaoCadastrados, Todos<BannerDivisorView>(App.CurrentPage)[0].IsVisible)));
    }

    [Fact]
    public async Task Incluir_item_na_minha_lista_e_o_meu_amor_o_ve()
    {
        var (ela, _) = await CasalPareado();
        await Entra(ela);
        await AbreWishlist("Eu");
        await Espera(() => Itens() != null, "list loaded");
        // The first BannerDivisorView on the wish list is the one that opens AddWishItemPage.
        await Ui(() => Toca(Todos<BannerDivisorView>(App.CurrentPage)[0]));
        await EsperaPagina<AddWishItemPage>();

        // Types the name and the link into the two EntryViews in that order and clicks Criar, all
        // in one UI-thread step; Wait blocks until that step is done.
        void Preenche(string nome, string link) => Ui(() =>
        {
            var campos = Todos<EntryView>(App.CurrentPage);
            Digita(campos[0], nome);
            Digita(campos[1], link);
            Clica(Botao(App.CurrentPage, "Criar"));
        }).Wait();
        // The three attempts are an empty link, a link without a scheme, and a full https link;
        // only the last one leaves AddWishItemPage.
        Preenche("Livro", "");
        await Espera(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Preencha todos os campos"), "missing field");
        Preenche("Livro", "loja.example/livro");
        await Espera(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Insira um link válido."), "invalid link");
        Preenche("Livro", "https://loja.example/livro");
        await EsperaPagina<WishListPage>();
        await Espera(() => Itens()?.SingleOrDefault()?.Descricao == "Livro", "item listed");
        await Ui(() => Toca(Todos<BannerDivisorView>(App.CurrentPage)[0]));
        await EsperaPagina<AddWishItemPage>();
        // The add page opened again shows no error label left over from the failed attempts.
        Assert.False(await Ui(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Insira um link válido.")));

        // What the partner's "Meu Amor" list asks for.
        var doMeuAmor = await Http.GetFromJsonAsync<List<WishItem>>($"/api/wish/{PessoaDe(ela)}");
        // Single shows that the server stored only one item, even though Criar was clicked three
        // times.
        Assert.Equal(("Livro", "https://loja.example/livro"), (doMeuAmor.Single().Descricao, doMeuAmor.Single().Link));
    }

    [Fact]
    public async Task Tocar_item_abre_o_link_ou_remove_o_meu()
    {
        // Tapping her own item opens a sheet offering Remover and Ver Link, while tapping the
        // partner's item opens its link with no sheet. Each sheet answer is queued before its tap
        // so it is ready when the sheet asks.
        var (ela, ele) = await CasalPareado();
        await CriaDesejo(ela, "Livro", "https://loja.example/livro");
        await CriaDesejo(ele, "Relógio", "https://loja.example/relogio");
        await Entra(ela);
        await AbreWishlist("Eu");
        await Espera(() => Itens()?.Count == 1, "own item");
        // Cartao builds a card from this CollectionView's ItemTemplate and binds it to the item,
        // so tapping it runs the same tap gesture a shown row has.
        var lista = await Ui(() => Todos<CollectionView>(App.CurrentPage)[0]);

        App.SheetAnswers.Enqueue("Ver Link");
        await Ui(() => Toca(Cartao(lista, Itens()[0])));
        // The output line holds the sheet's title followed by its buttons, separated by " | ".
        await EsperaLinha("SHEET: Deseja remover | Remover, Ver Link");
        await EsperaLinha("BROWSER: https://loja.example/livro");

        App.SheetAnswers.Enqueue("Remover");
        await Ui(() => Toca(Cartao(lista, Itens()[0])));
        await Espera(() => Itens()?.Count == 0, "item removed");
        // An empty query proves the item was deleted on the server, not only removed from the list
        // on screen.
        Assert.Empty(Banco.Com(() => Banco.Desejos.Where(d => d.PessoaId == PessoaDe(ela)).ToList()));

        await Ui(() => App.Window.Page.Navigation.PopAsync());
        await EsperaPagina<PerfilCasalPage>();
        await Ui(() => Clica(Botao(App.CurrentPage, "Meu Amor")));
        await Ui(() => Toca(App.CurrentPage.FindByName<View>("bannerWishList")));
        // The page type is part of the condition because the navigation after the tap may not have
        // finished yet.
        await Espera(() => App.CurrentPage is WishListPage && Itens()?.Count == 1, "partner's list");
        // Output is cleared so the check that follows only sees the lines from this tap; the SHEET
        // line written earlier would otherwise make it fail.
        App.Output.Clear();
        await Ui(() => Toca(Cartao(Todos<CollectionView>(App.CurrentPage)[0], Itens()[0])));
        await EsperaLinha("BROWSER: https://loja.example/relogio");
        Assert.DoesNotContain(App.Output, l => l.StartsWith("SHEET:"));
    }

    /// <summary>
    /// Taps the tabCalendario image in the home tab bar and returns the calendar page instance,
    /// which the tests keep reading after coming back from sub-pages.
    /// </summary>
    async Task<CalendarViewPage> AbreCalendario()
    {
        await Ui(() => Toca(Todos<TabbarView>(Pagina<MainPage>())[0].FindByName<Image>("tabCalendario")));
        await EsperaPagina<CalendarViewPage>();
        return Pagina<CalendarViewPage>();
    }

    /// <summary>
    /// Gives the titles of the events filtered to the month shown, or null while they are still
    /// loading.
    /// </summary>
    static List<string> Eventos(CalendarViewPage pagina) => ((CalendarioViewModel)pagina.BindingContext).EventosFiltrados?.Select(e => e.Titulo).ToList();

    [Fact]
    public async Task Calendario_mostra_os_eventos_do_mes_e_as_setas_trocam_o_mes()
    {
        // Creates three events: one today, one next month, and one a year ahead. Only the shown
        // month's event is listed, and the arrows change the month.
        var (ela, ele) = await CasalPareado();
        var hoje = DateTime.Today;
        await Envia(ele, HttpMethod.Post, "/Calendario/calendario", new { Titulo = "Aniversário", DataDoEvento = hoje });
        await Envia(ela, HttpMethod.Post, "/Calendario/calendario", new { Titulo = "Viagem", DataDoEvento = hoje.AddMonths(1) });
        await Envia(ele, HttpMethod.Post, "/Calendario/calendario", new { Titulo = "Ano que vem", DataDoEvento = hoje.AddYears(1) });
        await Entra(ela);
        // A phone whose weeks start on Monday: the grid still runs Sunday to Saturday, a week a row.
        await Ui(() => System.Globalization.CultureInfo.CurrentCulture = new("en-GB"));
        var pagina = await AbreCalendario();
        await Espera(() => Eventos(pagina)?.SequenceEqual(["Aniversário"]) == true, "this month's events");
        var primeiro = new DateTime(hoje.Year, hoje.Month, 1);
        // The column is DayOfWeek (Sunday = 0), and the row is 1 + (day − 1 + the first day's
        // DayOfWeek) / 7. Example: in a month starting on Wednesday (3), day 5 gives (4 + 3) / 7 =
        // 1, so row 2, while day 4 gives (3 + 3) / 7 = 0, so row 1.
        Assert.All(await Ui(() => Todos<CalendarDateView>(pagina)), dia => Assert.Equal(((int)dia.Date.DayOfWeek, 1 + (dia.Date.Day - 1 + (int)primeiro.DayOfWeek) / 7),
            (Grid.GetColumn(dia), Grid.GetRow(dia))));

        // The arrow buttons' text includes the surrounding spaces, so the lookup must match " > "
        // exactly.
        await Ui(() => Clica(Botao(pagina, " > ")));
        await Espera(() => Eventos(pagina)?.SequenceEqual(["Viagem"]) == true, "next month's events");
        await Ui(() => Clica(Botao(pagina, " > ")));
        // Two months ahead has no events, so the list's EmptyView is shown and its first Label
        // carries the message.
        await Espera(() => Eventos(pagina)?.Count == 0, "empty month");
        Assert.Equal("Nenhum evento neste mês", await Ui(() => Todos<Label>((View)Todos<CollectionView>(pagina)[0].EmptyView)[0].Text));
        await Ui(() => Clica(Botao(pagina, " < ")));
        await Espera(() => Eventos(pagina)?.SequenceEqual(["Viagem"]) == true, "back a month");
    }

    [Fact]
    public async Task Salvar_lembrete_no_calendario_e_o_parceiro_tambem_o_ve()
    {
        // Creates an event through the form. The month is moved forward before creating, so the
        // date picked later falls in the month shown.
        var (ela, ele) = await CasalPareado();
        await Entra(ela);
        var pagina = await AbreCalendario();
        await Espera(() => Eventos(pagina) != null, "calendar loaded");
        await Ui(() => Clica(Botao(pagina, " > ")));
        await Ui(() => Toca(Todos<BannerDivisorView>(pagina)[0]));
        await EsperaPagina<CalendarioCriarRegistroPage>();

        // Clicking Criar with an empty title shows the validation label and stays on the page.
        await Ui(() => Clica(Botao(App.CurrentPage, "Criar")));
        await Espera(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Preencha todos os campos"), "missing title");
        var dia = DateTime.Today.AddMonths(1);
        await Ui(() =>
        {
            Digita(Todos<EntryView>(App.CurrentPage)[0], "Jantar especial");
            // Sets SelectedDate directly on the PickerDateView named dataPicker.
            App.CurrentPage.FindByName<PickerDateView>("dataPicker").SelectedDate = dia;
            Clica(Botao(App.CurrentPage, "Criar"));
        });
        await EsperaPagina<CalendarViewPage>();
        // The same page instance, read after returning, shows the new event in its month.
        await Espera(() => Eventos(pagina)?.SequenceEqual(["Jantar especial"]) == true, "event listed in the month shown");
        await Ui(() => Toca(Todos<BannerDivisorView>(pagina)[0]));
        await EsperaPagina<CalendarioCriarRegistroPage>();
        Assert.False(await Ui(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Preencha todos os campos")));

        // Reads the couple's calendar as the partner, using his token and his couple id; the date
        // is compared by Date only.
        var doParceiro = await Http.SendAsync(new HttpRequestMessage(HttpMethod.Get, $"Calendario/calendario/{CasalDe(ele)}") { Headers = { Authorization = new("Bearer", await Token(ele)) } });
        var eventos = await doParceiro.Content.ReadFromJsonAsync<List<CalendarioItem>>();
        Assert.Equal(("Jantar especial", dia), (eventos.Single().Titulo, eventos.Single().DataDoEvento.Date));
    }

    [Fact]
    public async Task Apagar_evento_do_calendario()
    {
        // Of the two events, only today's is shown. Swiping its card invokes the first left swipe
        // item, which shows a confirmation alert; afterwards the event is gone from the list, and
        // the server keeps only the event a year ahead.
        var (ela, _) = await CasalPareado();
        await Envia(ela, HttpMethod.Post, "/Calendario/calendario", new { Titulo = "Aniversário", DataDoEvento = DateTime.Today });
        await Envia(ela, HttpMethod.Post, "/Calendario/calendario", new { Titulo = "Ano que vem", DataDoEvento = DateTime.Today.AddYears(1) });
        await Entra(ela);
        var pagina = await AbreCalendario();
        await Espera(() => Eventos(pagina)?.Count == 1, "event");
        await Ui(() => Desliza(Cartao(Todos<CollectionView>(pagina)[0], ((CalendarioViewModel)pagina.BindingContext).EventosFiltrados[0])));
        await EsperaLinha("ALERT: Apagar | Deseja realmente remover este registro?");
        await Espera(() => Eventos(pagina)?.Count == 0, "event gone");
        Assert.Equal(["Ano que vem"], Banco.Com(() => Banco.Calendario.Where(c => c.CasalId == CasalDe(ela)).Select(c => c.Titulo).ToList()));
    }
}
