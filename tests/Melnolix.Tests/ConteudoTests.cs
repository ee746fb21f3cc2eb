/*
 * Exercises content after login: articles from the home and from the full list, topic filtering,
 * the reading notice and the feedback saved in Banco, videos opened by Shell route, partners by
 * category, side-menu pages and the rating request. AbreArtigoDaHome and EnviaFeedback are steps
 * shared by several tests, and Menu finds side-menu items by reflecting over the Shell's items.
 * Checks compare controls read inside Ui calls with the records in Banco, or with output lines
 * such as SPEECH, BROWSER and the rating requests.
 */
using CommunityToolkit.Maui.Views;
using Melnolix.Pages.Videos;
using Melnolix.SDK.UI;
using Xunit;

namespace Melnolix.Tests;

/// <summary>Jobs 35–41: articles, feedback, videos, partners, side-menu pages, app rating.</summary>
public class ConteudoTests : TesteDoApp
{
    /// <summary>
    /// Opens the first home article that satisfies qual, or the first of all when qual is null, and
    /// waits for ArtigoDetalhePage.
    /// </summary>
    async Task<Artigo> AbreArtigoDaHome(Func<Artigo, bool> qual = null)
    {
        var lista = await Ui(() => Todos<CollectionView>(Todos<ArtigosView>(Pagina<MainPage>())[0])[0]);
        // Only titled articles count toward the three expected, so untitled items do not satisfy
        // the wait.
        await Espera(() => lista.ItemsSource.Cast<Artigo>().Count(a => a.Titulo != "") == 3, "3 articles");
        var artigo = await Ui(() => lista.ItemsSource.Cast<Artigo>().First(qual ?? (_ => true)));
        await Ui(() => Toca(Cartao(lista, artigo)));
        await EsperaPagina<ArtigoDetalhePage>();
        return artigo;
    }

    [Fact]
    public async Task Ler_artigo_e_ao_sair_o_aviso_de_leitura_e_gravado()
    {
        var ela = await CriaConta("Ana");
        await Entra(ela);
        var artigo = await AbreArtigoDaHome();
        var (titulo, dataAutor, corpo) = await Ui(() => (App.CurrentPage.FindByName<Label>("lblTitulo").Text, App.CurrentPage.FindByName<Label>("lblDataAutor").Text,
            App.CurrentPage.FindByName<Label>("lblCorpoArtigo").FormattedText.Spans.ToList()));
        Assert.Equal(artigo.Titulo, titulo);
        // The header is the date in dd/MM/yyyy, the fixed author and a 1min reading time.
        Assert.Equal($"{artigo.DataCadastro:dd/MM/yyyy} | Por: Equipe Melnolix | 🕚 1min", dataAutor);
        // At least one body span must be bold at size 20, the form a heading takes.
        Assert.Contains(corpo, s => s.FontAttributes == FontAttributes.Bold && s.FontSize == 20);

        await Ui(() => App.Window.Page.Navigation.PopAsync());
        // The notice is written when the page is left, so Banco is polled after the pop until it
        // appears.
        await Espera(() => Banco.Com(() => Banco.AvisosDeLeitura.Any(a => a.PessoaId == PessoaDe(ela))), "reading notice");
        var aviso = Banco.Com(() => Banco.AvisosDeLeitura.Single(a => a.PessoaId == PessoaDe(ela)));
        Assert.Equal((artigo.Id, "Artigo"), (aviso.ConteudoId, aviso.TipoConteudo));
        // Screen time is stored as two two-digit pairs, such as 00:05.
        Assert.Matches(@"^\d\d:\d\d$", aviso.TempoDeTela);
    }

    [Fact]
    public async Task Ouvir_artigo_toca_o_audio_ou_le_o_texto_e_parar_interrompe()
    {
        await Entra(await CriaConta("Ana"));
        // An article without UrlAudio, so Ouvir reads the body aloud; the SPEECH line must report
        // the body's character count.
        var artigo = await AbreArtigoDaHome(a => a.UrlAudio == null);
        await Ui(() => Clica(App.CurrentPage.FindByName<Button>("btnPlay")));
        await EsperaLinha($"SPEECH: {(await Ui(() => App.CurrentPage.FindByName<Label>("lblCorpoArtigo").FormattedText.ToString())).Length} characters");
        // The button label switches between Parar and Ouvir on each tap.
        Assert.Equal("⏹️ Parar", await Ui(() => App.CurrentPage.FindByName<Button>("btnPlay").Text));
        await Ui(() => Clica(App.CurrentPage.FindByName<Button>("btnPlay")));
        Assert.Equal("▶️ Ouvir", await Ui(() => App.CurrentPage.FindByName<Button>("btnPlay").Text));

        // The article with audio, from the full list (the home shows 3 of the 4 at random).
        await Ui(() => App.Window.Page.Navigation.PopAsync());
        await EsperaPagina<MainPage>();
        await Ui(() => Toca(Rotulo(Todos<ArtigosView>(Pagina<MainPage>())[0], "Ver Todos")));
        await EsperaPagina<VerTodosArtigosPage>();
        await Espera(() => Pagina<VerTodosArtigosPage>().Artigos?.Count == 4, "all articles");
        // Single requires exactly one seeded article with audio.
        var comAudio = Banco.Dados.Artigos.Single(a => a.UrlAudio != null);
        await Ui(() => Toca(Cartao(Todos<CollectionView>(App.CurrentPage)[0], Pagina<VerTodosArtigosPage>().Artigos.Single(a => a.Id == comAudio.Id))));
        await EsperaPagina<ArtigoDetalhePage>();
        var media = await Ui(() => App.CurrentPage.FindByName<MediaElement>("media"));
        Assert.True(await Ui(() => media.IsVisible && media.Source == comAudio.UrlAudio));
        await Ui(() => Clica(App.CurrentPage.FindByName<Button>("btnPlay")));
        // IsPlaying is read right after the click, so the play state must already have changed.
        Assert.True(media.IsPlaying);
        await Ui(() => Clica(App.CurrentPage.FindByName<Button>("btnPlay")));
        Assert.False(media.IsPlaying);
    }

    [Fact]
    public async Task Todos_os_artigos_filtrados_por_assunto_e_limpar_filtros()
    {
        await Entra(await CriaConta("Ana"));
        await Ui(() => Toca(Rotulo(Todos<ArtigosView>(Pagina<MainPage>())[0], "Ver Todos")));
        await EsperaPagina<VerTodosArtigosPage>();
        var pagina = await Ui(() => Pagina<VerTodosArtigosPage>());
        await Espera(() => pagina.Artigos?.Count == 4, "all articles");

        // The first toolbar item opens the topics page; Activate runs it the way a toolbar tap
        // would.
        await Ui(() => ((IMenuItemController)pagina.ToolbarItems[0]).Activate());
        await EsperaPagina<TagsArtigosPage>();
        var topicos = await Ui(() => Todos<CollectionView>(App.CurrentPage)[0]);
        await Espera(() => ((ArtigosViewModel)App.CurrentPage.BindingContext).Assuntos?.Count == 5, "topics");
        var assuntos = await Ui(() => ((ArtigosViewModel)App.CurrentPage.BindingContext).Assuntos);
        // Five topics are expected, the first being Comunicação with 2 articles.
        Assert.Equal(("Comunicação", 2), (assuntos[0].Tag, assuntos[0].QuantidadeArtigos));
        await Ui(() => Toca(Cartao(topicos, assuntos.First(a => a.Tag == "Finanças"))));

        await EsperaPagina<VerTodosArtigosPage>();
        // Choosing Finanças returns to the same page instance, whose list must then hold only
        // 'Dinheiro a dois sem brigas'.
        await Espera(() => pagina.Artigos?.Select(a => a.Titulo).SequenceEqual(["Dinheiro a dois sem brigas"]) == true, "filtered list");
        // btnFiltros shows while a filter is set; tapping it brings the list back to all four.
        Assert.True(await Ui(() => pagina.FindByName<Button>("btnFiltros").IsVisible));
        await Ui(() => Clica(pagina.FindByName<Button>("btnFiltros")));
        await Espera(() => pagina.Artigos?.Count == 4, "all articles again");
    }

    async Task EnviaFeedback(string comentario)
    {
        await EsperaPagina<FornecerFeedBackPage>();
        await Ui(() =>
        {
            App.CurrentPage.FindByName<Editor>("txtFeedback").Text = comentario;
            Clica(App.CurrentPage.FindByName<Button>("btnEnviar"));
        });
        // The page type is tested first because the form may close once the feedback is sent.
        await Espera(() => App.CurrentPage is FornecerFeedBackPage p && p.FindByName<Label>("lblFeedBackEnviado").IsVisible, "sent text");
    }

    [Fact]
    public async Task Avaliar_conteudo_envia_o_feedback_e_a_pagina_fecha()
    {
        var ela = await CriaConta("Ana");
        await Entra(ela);
        var artigo = await AbreArtigoDaHome();
        // Sim on the content rater opens the feedback form, and the saved record has FoiUtil true.
        await Ui(() => Clica(Botao(Todos<AvaliadorDeConteudoView>(App.CurrentPage)[0], "Sim")));
        await EnviaFeedback("Gostei muito");
        await EsperaPagina<ArtigoDetalhePage>();

        var feedback = Banco.Com(() => Banco.Feedbacks.Single(f => f.PessoaId == PessoaDe(ela)));
        // ContentId holds the article's Id.
        Assert.Equal((artigo.Id, true, "Gostei muito"), (feedback.ContentId, feedback.FoiUtil, feedback.Descricao));
    }

    [Fact]
    public async Task Videos_pela_rota_tocam_e_fechar_volta()
    {
        await Entra(await CriaConta("Ana"));
        await Ui(() => Shell.Current.GoToAsync("videos"));
        await EsperaPagina<VideosListPage>();
        var lista = await Ui(() => Todos<CollectionView>(App.CurrentPage)[0]);
        // The last of the two videos is chosen; its source is the .mov URL checked below.
        var video = await Ui(() => lista.ItemsSource.Cast<Video>().Last());
        Assert.Equal(2, await Ui(() => lista.ItemsSource.Cast<Video>().Count()));
        await Ui(() => Toca(Cartao(lista, video)));

        await EsperaPagina<VideoPlayerPage>();
        var media = await Ui(() => App.CurrentPage.FindByName<MediaElement>("mediaElement"));
        Assert.True(media.IsPlaying && media.Source == "https://media.example/videos/segredo_comunicacao.mov");
        // The X label closes the player, and playback must stop when it does.
        await Ui(() => Toca(Rotulo(App.CurrentPage, "X")));
        await EsperaPagina<VideosListPage>();
        Assert.False(media.IsPlaying);
    }

    [Fact]
    public async Task Parceiros_por_categoria_e_o_site_do_parceiro()
    {
        await Entra(await CriaConta("Ana"));
        var vista = await Ui(() => Todos<ParceirosView>(Pagina<MainPage>())[0]);
        // btnVerTodos becomes visible once the partners load, so the tap waits for it.
        await Espera(() => vista.FindByName<View>("btnVerTodos").IsVisible, "partners loaded");
        await Ui(() => Toca(vista.FindByName<View>("btnVerTodos")));
        await EsperaPagina<ParceirosPage>();
        var categorias = await Ui(() => App.CurrentPage.FindByName<CollectionView>("collectionParceiros"));
        await Espera(() => categorias.ItemsSource != null, "categories");

        await Ui(() => Toca(Cartao(categorias, categorias.ItemsSource.Cast<Categoria>().First(c => c.Descricao == "Hotéis"))));
        await EsperaPagina<ParceiroDetalhePage>();
        var parceiros = await Ui(() => App.CurrentPage.FindByName<CollectionView>("collectionParceiros"));
        await Espera(() => parceiros.ItemsSource != null, "partners");
        // Hotéis has no partners, so the empty view's first label must show 'Volte em breve 💔'.
        Assert.Empty(parceiros.ItemsSource.Cast<Parceiro>());
        Assert.Equal("Volte em breve 💔", await Ui(() => Todos<Label>((View)parceiros.EmptyView).First().Text));

        await Ui(() => App.Window.Page.Navigation.PopAsync());
        await EsperaPagina<ParceirosPage>();
        await Ui(() => Toca(Cartao(categorias, categorias.ItemsSource.Cast<Categoria>().First(c => c.Descricao == "Passeios"))));
        // Waiting on lblNomeCategoria makes sure the Passeios detail page is current, not the
        // Hotéis one.
        await Espera(() => App.CurrentPage is ParceiroDetalhePage p && p.FindByName<Label>("lblNomeCategoria").Text == "Passeios", "partners of Passeios");
        parceiros = await Ui(() => App.CurrentPage.FindByName<CollectionView>("collectionParceiros"));
        await Espera(() => parceiros.ItemsSource?.Cast<Parceiro>().Count() == 1, "one partner");
        await Ui(() => Toca(Cartao(parceiros, parceiros.ItemsSource.Cast<Parceiro>().Single())));
        // Tapping the single partner opens its site, logged as a BROWSER line.
        await EsperaLinha("BROWSER: https://trilha-mirante.example/");
    }

    /// <summary>
    /// Shell items without a MenuItem property give null and are dropped by OfType; First throws
    /// when no item has the given text.
    /// </summary>
    async Task Menu(string item)
    {
        // The Shell keeps each menu item in an item of its own (MenuShellItem, not public).
        await Ui(() => ((Shell)App.Window.Page).Items.Select(i => i.GetType().GetProperty("MenuItem")?.GetValue(i)).OfType<MenuItem>()
            .First(m => m.Text == item).Command.Execute(null));
    }

    [Fact]
    public async Task Menu_lateral_quem_somos_politica_reportar_problema_e_avaliar()
    {
        var ela = await CriaConta("Ana");
        await Entra(ela);
        await Menu("Quem Somos");
        await EsperaPagina<QuemSomosPage>();
        // Only the first label with formatted text is read, and it must hold the page's welcome
        // text.
        Assert.Contains("Bem-vindos ao Melnolix", await Ui(() => Todos<Label>(App.CurrentPage).First(l => l.FormattedText != null).FormattedText.ToString()));
        await Ui(() => App.Window.Page.Navigation.PopAsync());

        await Menu("Política de privacidade");
        await EsperaPagina<PoliticaDePrivacidade>();
        Assert.Contains("Política de Privacidade - Melnolix", await Ui(() => Todos<Label>(App.CurrentPage).First(l => l.FormattedText != null).FormattedText.ToString()));
        await Ui(() => App.Window.Page.Navigation.PopAsync());

        await Menu("Dar uma sugestão ou reportar problema");
        await EsperaPagina<ReportarProblemaPage>();
        // Não opens the feedback form as a problem report, which is saved with ContentId '#Bug'
        // and FoiUtil false.
        await Ui(() => Clica(Botao(App.CurrentPage, "Não")));
        await EnviaFeedback("O app fechou");
        Assert.Equal(("#Bug", false), Banco.Com(() => Banco.Feedbacks.Where(f => f.PessoaId == PessoaDe(ela)).Select(f => (f.ContentId, f.FoiUtil)).Single()));
        // After sending, the form closes back to ReportarProblemaPage.
        await EsperaPagina<ReportarProblemaPage>();
        await Ui(() => App.Window.Page.Navigation.PopAsync());

        // AppRating.Default is cast to the concrete AppRating so its Requests list can be cleared
        // and read.
        var avaliacao = (Plugin.Maui.AppRating.AppRating)Plugin.Maui.AppRating.AppRating.Default;
        // Clearing Requests first means only the request from this menu tap can match.
        avaliacao.Requests.Clear();
        await Menu("Avalie nosso App");
        // The store request must be recorded, and the application_rated preference set to true
        // afterwards.
        await Espera(() => avaliacao.Requests.Contains("store com.example.melnolix id0000000000 "), "store rating asked");
        await Espera(() => Preferences.Default.Get("application_rated", false), "application_rated");
    }
}
