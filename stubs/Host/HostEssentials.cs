// Part of the platform stand-in: the Essentials the app uses. Preferences and secure storage are
// kept in files in the host's data folder, so a second start finds the first one's login; the
// browser, photo picker, speech and haptics write out or keep what they were asked.
using System.Globalization;
using System.Text.Json;

namespace Melnolix.Host;

class HostStore(string file)
{
    protected readonly Dictionary<string, string> Values =
        File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))! : new();

    protected void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Values));
}

sealed class HostPreferences(string file) : HostStore(file), IPreferences
{
    static string Key(string key, string? sharedName) => $"{sharedName}/{key}";

    public bool ContainsKey(string key, string? sharedName = null)
    {
        lock (Values) return Values.ContainsKey(Key(key, sharedName));
    }

    public void Remove(string key, string? sharedName = null)
    {
        lock (Values) { Values.Remove(Key(key, sharedName)); Save(); }
    }

    public void Clear(string? sharedName = null)
    {
        lock (Values) { foreach (var key in Values.Keys.Where(k => k.StartsWith($"{sharedName}/")).ToList()) Values.Remove(key); Save(); }
    }

    public void Set<T>(string key, T value, string? sharedName = null)
    {
        lock (Values) { Values[Key(key, sharedName)] = Convert.ToString(value, CultureInfo.InvariantCulture)!; Save(); }
    }

    public T Get<T>(string key, T defaultValue, string? sharedName = null)
    {
        lock (Values)
            return Values.TryGetValue(Key(key, sharedName), out var text) ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
    }
}

sealed class HostSecureStorage(string file) : HostStore(file), ISecureStorage
{
    public Task<string?> GetAsync(string key)
    {
        lock (Values) return Task.FromResult(Values.TryGetValue(key, out var value) ? value : null);
    }

    public Task SetAsync(string key, string value)
    {
        lock (Values) { Values[key] = value; Save(); }
        return Task.CompletedTask;
    }

    public bool Remove(string key)
    {
        lock (Values) { var removed = Values.Remove(key); Save(); return removed; }
    }

    public void RemoveAll()
    {
        lock (Values) { Values.Clear(); Save(); }
    }
}

sealed class HostFileSystem(string dataDirectory) : IFileSystem
{
    public string CacheDirectory { get; } = Directory.CreateDirectory(Path.Combine(dataDirectory, "cache")).FullName;
    public string AppDataDirectory => dataDirectory;

    /// <summary>The app's Resources/Raw files are copied beside the program.</summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) =>
        Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

    public Task<bool> AppPackageFileExistsAsync(string filename) =>
        Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

sealed class HostDeviceInfo : IDeviceInfo
{
    public string Model => "Host";
    public string Manufacturer => "Host";
    public string Name => Environment.MachineName;
    public string VersionString => Environment.OSVersion.VersionString;
    public Version Version => Environment.OSVersion.Version;
    /// <summary>
    /// Always reports an Android phone, whatever machine runs it.
    /// </summary>
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

sealed class HostAppInfo : IAppInfo
{
    public string PackageName => "com.example.melnolix";
    public string Name => "Melnolix";
    public string VersionString => "1.0";
    public Version Version => new(1, 0);
    public string BuildString => "1";
    /// <summary>
    /// Opens nothing, unlike the platform, which shows the app's settings.
    /// </summary>
    public void ShowSettingsUI() { }
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
}

/// <summary>Builds launched before are kept in the preferences, as the platform does.</summary>
sealed class HostVersionTracking : IVersionTracking
{
    const string Key = "host.builds";
    readonly List<string> _builds;

    public HostVersionTracking(IPreferences preferences)
    {
        _builds = preferences.Get(Key, "", null).Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();
        IsFirstLaunchForCurrentBuild = !_builds.Contains(CurrentBuild);
        if (IsFirstLaunchForCurrentBuild)
            preferences.Set(Key, string.Join(";", _builds.Append(CurrentBuild)), null);
    }

    /// <summary>
    /// Does nothing here: the build is recorded once, in the constructor, whereas
    /// VersionTracking.Track records it when called.
    /// </summary>
    public void Track() { }
    public bool IsFirstLaunchEver => _builds.Count == 0;
    public bool IsFirstLaunchForCurrentVersion => IsFirstLaunchForCurrentBuild;
    public bool IsFirstLaunchForCurrentBuild { get; }
    public string CurrentVersion => AppInfo.Current.VersionString;
    public string CurrentBuild => AppInfo.Current.BuildString;
    /// <summary>
    /// Always null, whereas the platform gives the version launched before; only builds are kept
    /// here.
    /// </summary>
    public string? PreviousVersion => null;
    public string? PreviousBuild => _builds.LastOrDefault(b => b != CurrentBuild);
    public string FirstInstalledVersion => CurrentVersion;
    public string FirstInstalledBuild => _builds.FirstOrDefault() ?? CurrentBuild;
    public IReadOnlyList<string> VersionHistory => [CurrentVersion];
    public IReadOnlyList<string> BuildHistory => _builds;
    public bool IsFirstLaunchForVersion(string version) => version == CurrentVersion && IsFirstLaunchForCurrentBuild;
    public bool IsFirstLaunchForBuild(string build) => build == CurrentBuild && IsFirstLaunchForCurrentBuild;
}

sealed class HostHapticFeedback : IHapticFeedback
{
    public bool IsSupported => true;
    /// <summary>
    /// No vibration happens, though IsSupported is true.
    /// </summary>
    public void Perform(HapticFeedbackType type) { }
}

sealed class HostBrowser(HostPlatform host) : IBrowser
{
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        host.Write($"BROWSER: {uri}");
        return Task.FromResult(true);
    }
}

/// <summary>Hands back HostPlatform.PhotoToPick, as a person picking that file would.</summary>
sealed class HostMediaPicker(HostPlatform host) : IMediaPicker
{
    public bool IsCaptureSupported => true;

    FileResult? Photo() => host.PhotoToPick is { } path ? new HostFileResult(path) : null;

    public Task<FileResult?> PickPhotoAsync(MediaPickerOptions? options = null) => Task.FromResult(Photo());
    public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions? options = null) => Task.FromResult(Photo() is { } p ? new List<FileResult> { p } : []);
    public Task<FileResult?> CapturePhotoAsync(MediaPickerOptions? options = null) => Task.FromResult(Photo());
    /// <summary>
    /// Videos are never handed back here, unlike the platform picker, which lets a person pick one.
    /// </summary>
    public Task<FileResult?> PickVideoAsync(MediaPickerOptions? options = null) => Task.FromResult<FileResult?>(null);
    public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions? options = null) => Task.FromResult(new List<FileResult>());
    public Task<FileResult?> CaptureVideoAsync(MediaPickerOptions? options = null) => Task.FromResult<FileResult?>(null);
}

sealed class HostTextToSpeech(HostPlatform host) : ITextToSpeech
{
    public Task<IEnumerable<Locale>> GetLocalesAsync() => Task.FromResult(Enumerable.Empty<Locale>());

    /// <summary>Speaks for as long as reading the text aloud takes (15 characters a second), or until cancelled.</summary>
    public async Task SpeakAsync(string text, SpeechOptions? options = null, CancellationToken cancelToken = default)
    {
        host.Write($"SPEECH: {text.Length} characters");
        // Nothing is spoken, unlike the platform; for 30 characters it waits 2 seconds, and the
        // empty continuation makes a cancelled wait end without throwing.
        await Task.Delay(TimeSpan.FromSeconds(text.Length / 15.0), cancelToken).ContinueWith(_ => { });
    }
}
