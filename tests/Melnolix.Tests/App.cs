using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json;
using Melnolix.Api;
using Melnolix.Host;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melnolix.Tests;

/// <summary>
/// The stand-in server, started once in this process on a free loopback port; the app's server
/// settings point at it.
/// </summary>
public static class Servidores
{
    static readonly Lazy<Task<WebApplication>> _api = new(async () =>
    {
        var api = Servidor.Criar(["--urls", "http://127.0.0.1:0"]);
        await api.StartAsync();
        var url = api.Urls.First();
        Environment.SetEnvironmentVariable("MELNOLIX_API_URL", url);
        Environment.SetEnvironmentVariable("MELNOLIX_FEEDBACK_URL", url);
        Environment.SetEnvironmentVariable("MELNOLIX_MATCH_URL", url);
        return api;
    });

    public static async Task<string> Url() => (await _api.Value).Urls.First();

    public static async Task<Banco> Banco() => (await _api.Value).Services.GetRequiredService<Banco>();

    public static async Task<Partidas> Partidas() => (await _api.Value).Services.GetRequiredService<Partidas>();
}

/// <summary>
/// A test that runs the app from its start on the host's stand-ins, against the stand-in server,
/// and drives it as a person does.
/// </summary>
public abstract class TesteDoApp : IAsyncLifetime
{
    protected HostPlatform App { get; private set; }
    protected Banco Banco { get; private set; }
    protected readonly HttpClient Http = new();
    protected readonly string Pasta = Directory.CreateTempSubdirectory("melnolix-teste-").FullName;

    public virtual async Task InitializeAsync()
    {
        Http.BaseAddress = new Uri(await Servidores.Url());
        Banco = await Servidores.Banco();
    }

    public Task DisposeAsync()
    {
        App?.Stop();
        return Task.CompletedTask;
    }

    /// <summary>Starts the app (again, as after closing it) with this test's data folder.</summary>
    protected async Task Inicia()
    {
        App?.Stop();
        App = HostPlatform.Start(Pasta);
        await App.WaitUntil(() => App.CurrentPage is not Shell and not null, what: "a page shown");
    }

    /// <summary>Runs work on the app's UI thread, as a person's touch does.</summary>
    protected Task<T> Ui<T>(Func<T> work) => App.OnUi(work).WaitAsync(TimeSpan.FromMinutes(1));

    protected Task Ui(Action work) => Ui(() => { work(); return true; });

    /// <summary>
    /// Waits until the condition holds; a condition that throws (what it looks for is not there
    /// yet) is not met yet.
    /// </summary>
    protected Task Espera(Func<bool> condicao, string oQue, int segundos = 30) => App.WaitUntil(() =>
    {
        try { return condicao(); }
        catch (Exception) { return false; }
    }, segundos, oQue);

    protected Task EsperaPagina<T>() where T : Page => Espera(() => App.CurrentPage is T, typeof(T).Name);

    protected Task EsperaLinha(string linha, int segundos = 30) => Espera(() => App.Output.Contains(linha), linha, segundos);

    protected T Pagina<T>() where T : Page => (T)App.CurrentPage;

    /// <summary>The home page's greeting ("Olá," and the couple's names).</summary>
    protected Label Saudacao() => Todos<SDK.UI.IdentificacaoCasalView>(Pagina<MainPage>())[0].FindByName<Label>("lblNomeCasal");

    // ---- accounts on the server ----

    protected static string NovoEmail(string nome) => $"{nome.ToLower()}.{Guid.NewGuid().ToString("N")[..8]}@exemplo.com";

    public const string Senha = "Senha!123";

    /// <summary>An account made with the server's register call, as the sign-up does.</summary>
    protected async Task<string> CriaConta(string nome)
    {
        var email = NovoEmail(nome);
        var resposta = await Http.PostAsJsonAsync("/users/register", new
        {
            Nome = nome, Email = email, Senha, ConfirmacaoDeSenha = Senha, DataNascimento = new DateTime(1995, 5, 10),
            LinguagemDoAmorPrimaria = "Tempo de qualidade", AtividadesTempoLivre = "Cozinhar;Viajar"
        });
        resposta.EnsureSuccessStatusCode();
        return email;
    }

    protected async Task<string> Token(string email)
    {
        var resposta = await Http.PostAsJsonAsync("/auth/login", new { Email = email, Password = Senha });
        return (await resposta.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("accessToken").GetString();
    }

    /// <summary>Two accounts paired by the server's own call; returns their e-mails.</summary>
    protected async Task<(string Ela, string Ele)> CasalPareado(string nome1 = "Ana", string nome2 = "Bruno")
    {
        var ela = await CriaConta(nome1);
        var ele = await CriaConta(nome2);
        var codigo = Banco.Com(() => Banco.Pessoas.First(p => p.Email == ela).CodigoPareamento);
        var pedido = new HttpRequestMessage(HttpMethod.Post, "casal/conexao") { Content = JsonContent.Create(new { CodigoPareamento = codigo }) };
        pedido.Headers.Authorization = new("Bearer", await Token(ele));
        (await Http.SendAsync(pedido)).EnsureSuccessStatusCode();
        return (ela, ele);
    }

    /// <summary>A call to the server as that account, for what the partner does on their phone.</summary>
    protected async Task<HttpResponseMessage> Envia(string email, HttpMethod metodo, string caminho, object corpo = null)
    {
        var pedido = new HttpRequestMessage(metodo, caminho) { Content = corpo == null ? null : JsonContent.Create(corpo) };
        pedido.Headers.Authorization = new("Bearer", await Token(email));
        var resposta = await Http.SendAsync(pedido);
        resposta.EnsureSuccessStatusCode();
        return resposta;
    }

    protected string CasalDe(string email) => Banco.Com(() => Banco.CasalDa(Banco.Pessoas.First(p => p.Email == email).Id).Id);

    protected string PessoaDe(string email) => Banco.Com(() => Banco.Pessoas.First(p => p.Email == email).Id);

    /// <summary>A goal of the couple made by that account on the server.</summary>
    protected async Task<string> CriaMeta(string email, string objetivo, decimal total = 1000, decimal? deposito = null)
    {
        var resposta = await Envia(email, HttpMethod.Post, "/api/metas", new
        {
            Objetivo = objetivo, ValorTotal = total, ValorPoupar = 100, DiasLembrete = 30, DataLimite = DateTime.Now.AddDays(90)
        });
        var id = (await resposta.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("data").GetString();
        if (deposito != null)
            await Envia(email, HttpMethod.Post, "/api/lancamento", new { MetasDoCasalId = id, Valor = deposito, Observacao = "depósito" });
        return id;
    }

    // ---- what a person does ----

    /// <summary>Logs in through LoginPage and waits for the home page.</summary>
    protected async Task Entra(string email)
    {
        if (App == null)
            await Inicia();
        await EsperaPagina<LoginPage>();
        await Ui(() =>
        {
            var pagina = Pagina<LoginPage>();
            var campos = Todos<SDK.Controls.EntryView>(pagina);
            Digita(campos[0], email);
            Digita(campos[1], Senha);
            Todos<CheckBox>(pagina)[0].IsChecked = true;
            Clica(Botao(pagina, "Login"));
        });
        await Espera(() => PaginaDoShell is MainPage, "MainPage");
        // The onboarding opens on each new home page of a first launch.
        if (VersionTracking.IsFirstLaunchForCurrentBuild)
            await FechaOnboarding();
        await Espera(() => !Todos<RefreshView>(PaginaDoShell)[0].IsRefreshing, "home loaded");
    }

    /// <summary>
    /// The session the app keeps in SQLite, once complete: the home page saves it again, deleting
    /// the old rows first.
    /// </summary>
    protected async Task<MeModel> SessaoSalva()
    {
        MeModel sessao = null;
        for (var vez = 0; vez < 50 && sessao?.Casal?.Pessoa1 == null; vez++)
        {
            await Task.Delay(vez == 0 ? 0 : 100);
            sessao = await Ui(() => Melnolix.Provider.ServicesProvider.GetService<Services.IControleSessaoUsuario>().ObtemSessaoUsuarioAsync()).Unwrap();
        }
        return sessao;
    }

    /// <summary>The page under any popup or modal page.</summary>
    protected Page PaginaDoShell
    {
        get
        {
            var shell = (Shell)App.Window.Page;
            return shell.Navigation.NavigationStack.LastOrDefault() ?? ((IShellContentController)shell.CurrentItem.CurrentItem.CurrentItem).Page;
        }
    }

    /// <summary>Goes through the 4 slides of the first launch's onboarding to its end.</summary>
    protected async Task FechaOnboarding()
    {
        await EsperaPagina<Pages.Popups.OnboardingPopUp>();
        await Ui(() =>
        {
            var botao = Pagina<Pages.Popups.OnboardingPopUp>().FindByName<Button>("btnProximo");
            while (botao.Text == "Próximo")
                Clica(botao);
            Clica(botao);
        });
        await Espera(() => App.CurrentPage is MainPage, "onboarding closed");
    }

    protected static void Digita(SDK.Controls.EntryView campo, string texto) => campo.Entry.Text = texto;

    protected static List<T> Todos<T>(Element raiz) where T : Element =>
        raiz.GetVisualTreeDescendants().OfType<T>().ToList();

    protected static Button Botao(Element raiz, string texto) => Todos<Button>(raiz).First(b => b.Text == texto);

    protected static Label Rotulo(Element raiz, string texto) => Todos<Label>(raiz).First(l => l.Text == texto || l.FormattedText?.ToString().Contains(texto) == true);

    protected static void Clica(Button botao) => ((IButtonController)botao).SendClicked();

    /// <summary>Taps a view: the first tap recognizer on it (or its first child that has one).</summary>
    protected static void Toca(View alvo)
    {
        var comToque = alvo.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? alvo
            : Todos<View>(alvo).First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
        var toque = comToque.GestureRecognizers.OfType<TapGestureRecognizer>().First();
        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(toque, [comToque, null]);
    }

    /// <summary>Taps a span of a formatted label (e.g. "Termos de Uso").</summary>
    protected static void TocaTrecho(Label rotulo, string texto)
    {
        var trecho = rotulo.FormattedText.Spans.First(s => s.Text == texto);
        var toque = trecho.GestureRecognizers.OfType<TapGestureRecognizer>().First();
        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(toque, [rotulo, null]);
    }

    /// <summary>
    /// The card a CollectionView shows for an item (a phone's list makes it from the item template;
    /// here it is made the same way), bound to the item and part of the page.
    /// </summary>
    protected static View Cartao(ItemsView lista, object item)
    {
        var cartao = (View)lista.ItemTemplate.CreateContent();
        cartao.BindingContext = item;
        cartao.Parent = lista;
        return cartao;
    }

    /// <summary>Swipes a card open and invokes its (only) swipe item.</summary>
    protected static void Desliza(View cartao)
    {
        var item = (SwipeItem)Todos<SwipeView>(cartao).Concat([cartao as SwipeView]).First(s => s != null).LeftItems[0];
        ((Microsoft.Maui.ISwipeItem)item).OnInvoked();
    }
}
