// Stand-in for the Android platform that runs the app (a host program, not rebuilt). It does what
// the platform does at start and no more: it installs headless stand-ins for what MAUI's platform
// layer provides (a UI thread, the Essentials the app uses, do-nothing handlers, alert and action
// sheet answers), calls MauiProgram.CreateMauiApp(), creates App's window and raises its start.
// What a person would see is written out, one line each with a fixed prefix:
//   PAGE: the page shown    ALERT: title | message    SHEET: title | buttons    TOAST: text
//   POPUP: a popup page     BROWSER: an address opened in the browser    WEB: a web view's address
//   SPEECH: text read aloud (its length)
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using CommunityToolkit.Maui.Alerts;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;

namespace Melnolix.Host;

public sealed class HostPlatform : IPlatformApplication
{
    public IServiceProvider Services { get; private set; } = null!;
    public IApplication Application { get; private set; } = null!;
    public Window Window { get; private set; } = null!;
    public string DataDirectory { get; }
    public UiThread Ui { get; } = new();

    /// <summary>Every line written, in order.</summary>
    public ConcurrentQueue<string> Output { get; } = new();

    /// <summary>Answers for the next alerts and action sheets; when empty: accept, first choice.</summary>
    public ConcurrentQueue<bool> AlertAnswers { get; } = new();
    public ConcurrentQueue<string> SheetAnswers { get; } = new();

    /// <summary>The file the photo picker and the camera hand back; none when null.</summary>
    public string? PhotoToPick { get; set; }

    string? _pageShown;

    HostPlatform(string dataDirectory) => DataDirectory = dataDirectory;

    /// <summary>
    /// Starts the app as the platform does, with its data in dataDirectory (default: the setting
    /// MELNOLIX_HOST_DATA, else a folder under the system temp).
    /// </summary>
    public static HostPlatform Start(string? dataDirectory = null)
    {
        dataDirectory ??= Environment.GetEnvironmentVariable("MELNOLIX_HOST_DATA") ?? Path.Combine(Path.GetTempPath(), "melnolix-host");
        Directory.CreateDirectory(dataDirectory);
        var host = new HostPlatform(dataDirectory);
        host.Ui.Invoke(host.Boot);
        return host;
    }

    void Boot()
    {
        // The phone of one of the app's (Brazilian) users: dates and money as pt-BR shows them.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
        DispatcherProvider.SetCurrent(Ui);
        InstallEssentials();
        DependencyService.Register<IFontNamedSizeService, HostFontSizes>();
        Toast.Shown -= OnToast;
        Toast.Shown += OnToast;

        var mauiApp = MauiProgram.CreateMauiApp();
        Services = mauiApp.Services;
        IPlatformApplication.Current = this;
        // A new process starts with no cached provider and no session in memory; the host may start
        // the app more than once.
        Provider.ServicesProvider.Reset();
        App.UsuarioLogado = null;

        var context = new MauiContext(new HostServices(Services, this));
        Application = Services.GetRequiredService<IApplication>();
        var app = (Microsoft.Maui.Controls.Application)Application;
        app.ModalPushed += (_, _) => ShowPage();
        app.ModalPopped += (_, _) => ShowPage();

        Window = (Window)Application.CreateWindow(new ActivationState(context));
        Attach(Window, new HostElementHandler(), context);
        Window.DescendantAdded += (_, e) => { if (e.Element is Page page) Attach(page, new HostViewHandler(), context); };
        if (Window.Page is { } root)
            Attach(root, new HostViewHandler(), context);
        if (Window.Page is Shell shell)
        {
            // As a phone's Shell renderer does, the page of the shown root content is created when
            // it is about to show.
            shell.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(Shell.CurrentState)) ShowRootContent(shell); };
            shell.Navigated += (_, _) => ShowPage();
            ShowRootContent(shell);
        }

        ((IWindow)Window).Created();
        ((IWindow)Window).Activated();
        ShowPage();
    }

    static void ShowRootContent(Shell shell) =>
        ((IShellContentController?)shell.CurrentItem?.CurrentItem?.CurrentItem)?.GetOrCreateContent();

    static void Attach(IElement element, IElementHandler handler, IMauiContext context)
    {
        if (element.Handler != null)
            return;
        handler.SetMauiContext(context);
        element.Handler = handler;
    }

    /// <summary>Ends the app, as closing it on a phone does: its UI thread stops.</summary>
    public void Stop() => Ui.Stop();

    /// <summary>The page a person sees: the top modal page, else the Shell's current page.</summary>
    public Page? CurrentPage =>
        Window?.Navigation.ModalStack.LastOrDefault() ?? (Window?.Page as Shell)?.CurrentPage ?? Window?.Page;

    void ShowPage()
    {
        var page = CurrentPage;
        var name = page?.GetType().Name;
        if (name == null || name == _pageShown)
            return;
        _pageShown = name;
        Write(page is Mopups.Pages.PopupPage ? $"POPUP: {name}" : $"PAGE: {name}");
        var web = page!.GetVisualTreeDescendants().OfType<WebView>().FirstOrDefault();
        if (web?.Source is UrlWebViewSource url)
            Write($"WEB: {url.Url}");
    }

    void OnToast(string text) => Write($"TOAST: {text}");

    public void Write(string line)
    {
        Output.Enqueue(line);
        Console.WriteLine(line);
    }

    internal Task<bool> Alert(AlertArguments args)
    {
        Write($"ALERT: {args.Title} | {args.Message}");
        var answer = AlertAnswers.TryDequeue(out var given) ? given : args.Accept != null;
        return Task.FromResult(answer && args.Accept != null);
    }

    internal Task<string> Sheet(ActionSheetArguments args)
    {
        var buttons = args.Buttons.Where(b => b != null).ToList();
        Write($"SHEET: {args.Title} | {string.Join(", ", new[] { args.Destruction }.Where(b => b != null).Concat(buttons))}");
        return Task.FromResult(SheetAnswers.TryDequeue(out var given) ? given : buttons.FirstOrDefault() ?? args.Destruction ?? args.Cancel);
    }

    void InstallEssentials()
    {
        static void Set(Type type, string method, object implementation) =>
            type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, [implementation]);

        var preferences = new HostPreferences(Path.Combine(DataDirectory, "preferences.json"));
        Set(typeof(Preferences), "SetDefault", preferences);
        Set(typeof(SecureStorage), "SetDefault", new HostSecureStorage(Path.Combine(DataDirectory, "secure.json")));
        Set(typeof(FileSystem), "SetCurrent", new HostFileSystem(DataDirectory));
        Set(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        Set(typeof(AppInfo), "SetCurrent", new HostAppInfo());
        Set(typeof(VersionTracking), "SetDefault", new HostVersionTracking(preferences));
        Set(typeof(HapticFeedback), "SetDefault", new HostHapticFeedback());
        Set(typeof(Browser), "SetDefault", new HostBrowser(this));
        Set(typeof(MediaPicker), "SetDefault", new HostMediaPicker(this));
        Set(typeof(TextToSpeech), "SetDefault", new HostTextToSpeech(this));
    }

    /// <summary>Runs work on the UI thread and waits for it.</summary>
    public Task<T> OnUi<T>(Func<T> work) => Ui.InvokeAsync(work);

    public Task OnUi(Func<Task> work) => Ui.InvokeAsync(work).Unwrap();

    /// <summary>Polls (on the UI thread) until the condition holds; throws after the timeout.</summary>
    public async Task WaitUntil(Func<bool> condition, int seconds = 30, string? what = null)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        while (!await OnUi(condition))
        {
            if (DateTime.UtcNow > deadline)
                throw new TimeoutException($"Not reached: {what ?? "condition"}. Last lines:\n{string.Join("\n", Output.TakeLast(15))}");
            await Task.Delay(50);
        }
    }
}

/// <summary>The app's services, plus the delegates through which MAUI shows alerts and sheets.</summary>
sealed class HostServices(IServiceProvider services, HostPlatform host) : IServiceProvider, IKeyedServiceProvider
{
    public object? GetService(Type serviceType) => services.GetService(serviceType);

    public object? GetKeyedService(Type serviceType, object? serviceKey) => serviceKey switch
    {
        "Microsoft.Maui.Controls.DisplayAlert" => new Func<Page, AlertArguments, Task<bool>>((_, args) => host.Alert(args)),
        "Microsoft.Maui.Controls.DisplayActionSheet" => new Func<Page, ActionSheetArguments, Task<string>>((_, args) => host.Sheet(args)),
        _ => (services as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey)
    };

    public object GetRequiredKeyedService(Type serviceType, object? serviceKey) =>
        GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType} ({serviceKey})");
}

/// <summary>The sizes a phone gives FontSize="Small", "Large" and the like.</summary>
sealed class HostFontSizes : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Caption => 12,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        NamedSize.Title => 24,
        NamedSize.Body or NamedSize.Subtitle => 16,
        _ => 14
    };
}

/// <summary>A handler with no platform view: enough for MAUI to treat an element as shown.</summary>
sealed class HostElementHandler() : ElementHandler<IElement, object>(new PropertyMapper<IElement, HostElementHandler>())
{
    protected override object CreatePlatformElement() => new();
}

sealed class HostViewHandler() : ViewHandler<IView, object>(new PropertyMapper<IView, HostViewHandler>())
{
    protected override object CreatePlatformView() => new();
}
