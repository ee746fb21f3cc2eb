/*
 * Builds the MAUI app in one builder chain that adds the app class, the community toolkit and
 * Sentry, fills the service container with services, repositories, view models and pages, then
 * registers Shell routes. Route registration also opens the local SQLite file and creates three
 * tables, blocking until each exists, so the database is ready before Build returns. Global
 * handlers then send unhandled and unobserved task exceptions to Sentry. Singletons here live for
 * the whole app and are shared by every consumer; transients give a new instance on each
 * resolution.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CommunityToolkit.Maui;
using Melnolix.Db;
using Melnolix.Provider;
using Melnolix.Pages;
using Melnolix.Pages.Elogios;
using Melnolix.Pages.Videos;
using Melnolix.Push;
using Melnolix.SDK;
using Melnolix.SDK.UI;
using Melnolix.Services;
using Melnolix.Services.Interfaces;
using Melnolix.Services.Navigation;
using Melnolix.Services.Dialogs;
using Melnolix.Services.Rests;
using Melnolix.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;
using Plugin.Maui.AppRating;
using Sentry;
using Sentry.Maui;
using SQLite;

namespace Melnolix;
public static class MauiProgram
{
    /// <summary>
    /// Opens the database for reading and writing, creates the file if it does not exist yet, and
    /// uses SQLite's shared cache between connections.
    /// </summary>
    public const SQLiteOpenFlags Flags = SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.SharedCache | SQLiteOpenFlags.Create;

    /// <summary>
    /// Chamado pela plataforma (MainApplication no Android) para montar o app.
    /// </summary>
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        // Each extension runs in the order written and returns the same builder, so services, view
        // models and views are all in the container before routes are registered and the tables
        // created.
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .UseSentry()
            .UseNavigationService()
            .RegisterServices()
            .RegisterViewModels()
            .RegisterViews()
            .RegisterRoutes();

        RegisterGlobalExceptionHandlers();

        return builder.Build();
    }

    /// <summary>
    /// Registers the push and navigation services plus ArtigosViewModel and several pages as
    /// singletons, so each of these pages is created once and reused on every visit.
    /// </summary>
    private static MauiAppBuilder UseNavigationService(this MauiAppBuilder builder)
    {
        builder.Services.AddSingleton<IPushService, PushService>();
        builder.Services.AddSingleton<INavigationService, NavigationService>();
        builder.Services.AddSingleton<ArtigosViewModel>();
        builder.Services.AddSingleton<Pages.VerTodosArtigosPage>();
        builder.Services.AddSingleton<LoginPage>();
        builder.Services.AddSingleton<ConectarCasalPage>();
        builder.Services.AddSingleton<NotificacoesPage>();
        builder.Services.AddSingleton<VacilosPage>();
        builder.Services.AddSingleton<TagsArtigosPage>();
        builder.Services.AddSingleton<CalendarViewPage>();
        builder.Services.AddSingleton<CalendarioCriarRegistroPage>();
        return builder;
    }

    public static MauiAppBuilder RegisterServices(this MauiAppBuilder builder)
    {
        // Read by the named client's configuration lambda, which runs each time the factory
        // creates that client, so every created client gets this base address.
        string ApiEndPoint = "https://dev-api.example";

        // Named client: services must ask the factory for "httpMelnolix" by this exact name, or
        // they get an unconfigured client with no base address.
        builder.Services.AddHttpClient("httpMelnolix", httpClient =>
        {
            httpClient.BaseAddress = new System.Uri(ApiEndPoint);
            // A request that takes longer than 120 seconds is cancelled and surfaces as a
            // TaskCanceledException.
            httpClient.Timeout = TimeSpan.FromSeconds(120);
            // TryAddWithoutValidation adds the header without the framework's format checks; every
            // request from this client carries both headers, the second holding the platform name
            // from DeviceInfo, such as "Android".
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", "appv1");
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Plataforma", DeviceInfo.Current.Platform.ToString());
        });

        // Concrete singletons, resolved by their class type rather than an interface, and shared
        // by every consumer.
        builder.Services.AddSingleton<TokenService>();
        builder.Services.AddSingleton<AuthService>();

        // Transient: each resolution builds a new instance, but one injected into a singleton
        // lives as long as that singleton does.
        builder.Services.AddTransient<ILoginService, LoginService>();
        builder.Services.AddTransient<IValoresService, ValoresService>();
        builder.Services.AddTransient<ICasalService, CasalService>();
        builder.Services.AddTransient<IArtigoService, ArtigoService>();
        builder.Services.AddTransient<IWishService, WishService>();
        builder.Services.AddTransient<ITimelineService, TimelineService>();
        builder.Services.AddTransient<IMetasCasalService, MetasCasalService>();
        builder.Services.AddTransient<IVacilosService, VacilosService>();
        builder.Services.AddTransient<IParceiroService, ParceiroService>();
        builder.Services.AddTransient<ILoginProfileRenewer, LoginProfileRenewer>();
        builder.Services.AddTransient<ICalendarioService, CalendarioService>();

        // Session control, repositories and UI helpers are singletons, so any state they hold is
        // shared by all pages and view models that use them.
        builder.Services.AddSingleton<IControleSessaoUsuario, ControleSessaoUsuario>();
        builder.Services.AddSingleton<IUsuarioLogadoRepository, UsuarioLogadoRepository>();
        builder.Services.AddSingleton<ICasalRepository, CasalRepository>();
        builder.Services.AddSingleton<IPessoaRepository, PessoaRepository>();
        builder.Services.AddSingleton<IArtigosRepository, ArtigosRepository>();
        builder.Services.AddSingleton<IToastService, ToastService>();
        builder.Services.AddSingleton<IDialogService, DialogService>();
        // Registers the existing AppRating.Default object rather than a type, so the container
        // always hands out that same instance under its declared type.
        builder.Services.AddSingleton(AppRating.Default);

        return builder;
    }

    /// <summary>
    /// View models are singletons: a page that resolves one again later sees the same view model
    /// with whatever state it kept.
    /// </summary>
    public static MauiAppBuilder RegisterViewModels(this MauiAppBuilder mauiAppBuilder)
    {
        mauiAppBuilder.Services.AddSingleton<LoginViewModel>();
        mauiAppBuilder.Services.AddSingleton<PerfilCasalViewModel>();
        mauiAppBuilder.Services.AddSingleton<CadastroViewModel>();
        mauiAppBuilder.Services.AddSingleton<MetasDoCasalViewModel>();
        mauiAppBuilder.Services.AddSingleton<VacilosViewModel>();
        mauiAppBuilder.Services.AddSingleton<IdentificacaoCasalViewModel>();
        mauiAppBuilder.Services.AddSingleton<VideosViewModel>();
        mauiAppBuilder.Services.AddSingleton<CalendarioViewModel>();
        mauiAppBuilder.Services.AddSingleton<ElogioViewModel>();
        mauiAppBuilder.Services.AddSingleton<MainPageViewModel>();
        mauiAppBuilder.Services.AddSingleton<IdentificacaoCasalViewModel>();
        return mauiAppBuilder;
    }

    public static MauiAppBuilder RegisterViews(this MauiAppBuilder mauiAppBuilder)
    {
        // Pages are singletons, so navigating back to a route reuses the same page instance and
        // its state.
        // Uma home nova a cada vez que o login a abre, para que um novo login nunca mostre a home
        // da conta anterior.
        mauiAppBuilder.Services.AddTransient<MainPage>();
        mauiAppBuilder.Services.AddSingleton<WishListPage>();
        mauiAppBuilder.Services.AddSingleton<PerfilCasalPage>();
        mauiAppBuilder.Services.AddSingleton<CriarMetaCasalPage>();
        mauiAppBuilder.Services.AddSingleton<NovoLancamentoMetaPage>();
        mauiAppBuilder.Services.AddSingleton<DetalheMetaPage>();
        mauiAppBuilder.Services.AddSingleton<MetasCasalPage>();
        mauiAppBuilder.Services.AddSingleton<CasalConectadoComSucesso>();
        mauiAppBuilder.Services.AddSingleton<VaciloDetalhePage>();
        mauiAppBuilder.Services.AddSingleton<CriarVaciloPage>();
        mauiAppBuilder.Services.AddSingleton<ParceirosPage>();
        mauiAppBuilder.Services.AddSingleton<VideosListPage>();
        mauiAppBuilder.Services.AddSingleton<IdentificacaoCasalView>();
        // ParceirosView is transient, so each resolution gets a new view, unlike the singleton
        // pages around it.
        mauiAppBuilder.Services.AddTransient<ParceirosView>();
        mauiAppBuilder.Services.AddSingleton<AppShellViewModel>();
        mauiAppBuilder.Services.AddSingleton<CadastroStep01Page>();
        mauiAppBuilder.Services.AddSingleton<SelecionarVaciloOuElogioPage>();

        // Registrar as páginas de Elogio
        mauiAppBuilder.Services.AddSingleton<ElogioPage>();
        mauiAppBuilder.Services.AddSingleton<CriarElogioPage>();
        mauiAppBuilder.Services.AddSingleton<ElogioDetalhePage>();
        return mauiAppBuilder;
    }

    /// <summary>
    /// Writes to the static Shell Routing table rather than to the builder; the builder is returned
    /// only to keep the chain going.
    /// </summary>
    public static MauiAppBuilder RegisterRoutes(this MauiAppBuilder builder)
    {
        // Navigation must use these strings exactly as written; several differ from the type name,
        // e.g. "perfilCasal" opens PerfilCasalPage and "videos" opens VideosListPage.
        Routing.RegisterRoute("LoginPage", typeof(LoginPage));
        Routing.RegisterRoute("MainPage", typeof(MainPage));
        Routing.RegisterRoute("wishlistPage", typeof(WishListPage));
        Routing.RegisterRoute("perfilCasal", typeof(PerfilCasalPage));
        Routing.RegisterRoute("metasPage", typeof(MetasCasalPage));
        Routing.RegisterRoute("criarMetaCasalPage", typeof(CriarMetaCasalPage));
        Routing.RegisterRoute("novoLancamentoMetaCasal", typeof(NovoLancamentoMetaPage));
        Routing.RegisterRoute("detalheMetaPage", typeof(DetalheMetaPage));
        Routing.RegisterRoute("termosDeUsoPage", typeof(TermosDeUsoPage));
        Routing.RegisterRoute("conectarCasalPage", typeof(ConectarCasalPage));
        Routing.RegisterRoute("notificacoesPage", typeof(NotificacoesPage));
        Routing.RegisterRoute("conexaoCasalComSucesso", typeof(CasalConectadoComSucesso));
        Routing.RegisterRoute("vacilosPage", typeof(VacilosPage));
        Routing.RegisterRoute("vaciloDetalhePage", typeof(VaciloDetalhePage));
        Routing.RegisterRoute("criarVaciloPage", typeof(CriarVaciloPage));
        Routing.RegisterRoute("parceirosMelnolix", typeof(ParceirosPage));
        Routing.RegisterRoute("parceiroDetalhePage", typeof(ParceiroDetalhePage));
        Routing.RegisterRoute("videos", typeof(VideosListPage));
        Routing.RegisterRoute("videosPlayer", typeof(VideoPlayerPage));
        Routing.RegisterRoute("QuemSomosPage", typeof(QuemSomosPage));
        Routing.RegisterRoute("PoliticaDePrivacidade", typeof(PoliticaDePrivacidade));
        Routing.RegisterRoute("ReportarProblemaPage", typeof(ReportarProblemaPage));
        Routing.RegisterRoute("VerTodosArtigosPage", typeof(VerTodosArtigosPage));
        Routing.RegisterRoute("TagsArtigosPage", typeof(TagsArtigosPage));
        Routing.RegisterRoute("CalendarViewPage", typeof(CalendarViewPage));
        Routing.RegisterRoute("CalendarioCriarRegistroPage", typeof(CalendarioCriarRegistroPage));
        Routing.RegisterRoute("CadastroStep01Page", typeof(CadastroStep01Page));
        Routing.RegisterRoute("SelecionarVaciloOuElogioPage", typeof(SelecionarVaciloOuElogioPage));


        // Rotas para as páginas de Elogio
        Routing.RegisterRoute("ElogioPage", typeof(ElogioPage));
        Routing.RegisterRoute("CriarElogioPage", typeof(CriarElogioPage));
        Routing.RegisterRoute("ElogioDetalhePage", typeof(ElogioDetalhePage));
        // Table creation runs as part of route registration, so it happens during the builder
        // chain, before Build.
        CriaTodasTabelasSePrecisar();
        return builder;
    }

    private static void CriaTodasTabelasSePrecisar()
    {
        // The file lives in the app data directory; storeDateTimeAsTicks keeps DateTime columns as
        // tick counts, so changing this flag would make existing rows read back wrongly.
        var connection = new SQLiteAsyncConnection(System.IO.Path.Combine(FileSystem.AppDataDirectory, "melnolix.db3"), Flags,
                 storeDateTimeAsTicks: true);

        // CreateTableAsync creates a missing table and adds any missing columns to an existing
        // one; Wait blocks the startup thread until it finishes, and a failure surfaces there as
        // an AggregateException.
        connection.CreateTableAsync<Melnolix.Domain.Dtos.LoggedUser>().Wait();
        connection.CreateTableAsync<Melnolix.Domain.Dtos.Pessoa>().Wait();
        connection.CreateTableAsync<Melnolix.Domain.Dtos.Casal>().Wait();
    }

    /// <summary>
    /// Both handlers send a fatal "Erro genérico" message followed by the exception itself, so each
    /// failure shows up as two Sentry events.
    /// </summary>
    private static void RegisterGlobalExceptionHandlers()
    {
        AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
        {
            // ExceptionObject is typed as object and may not be an Exception; anything else is
            // ignored.
            if (e.ExceptionObject is Exception ex)
            {
                SentrySdk.CaptureMessage("Erro genérico", SentryLevel.Fatal);
                SentrySdk.CaptureException(ex);
            }
        };

        // Raised when a faulted task is garbage-collected without anyone reading its exception.
        TaskScheduler.UnobservedTaskException += (sender, e) =>
        {
            SentrySdk.CaptureMessage("Erro genérico", SentryLevel.Fatal);
            SentrySdk.CaptureException(e.Exception);
            // Marks the exception observed so the runtime does not escalate it after reporting.
            e.SetObserved();
        };
    }
}
