// The start of the app on this machine, standing in for the phone's platform: starts the app,
// writes what shows (see HostPlatform.cs for the line prefixes) and exits once its start settled.
using Melnolix.Host;

var host = HostPlatform.Start();
await host.WaitUntil(() => host.CurrentPage is not Shell and not null, what: "a page shown");
await Task.Delay(TimeSpan.FromSeconds(1));
return 0;
