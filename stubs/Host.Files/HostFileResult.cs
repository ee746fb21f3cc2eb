// Part of the platform stand-in (stubs/Host): a picked or captured file that can be read. On a
// phone, each platform fills FileResult's internal PlatformOpenReadAsync; the plain net10.0
// Essentials leave it throwing. This assembly bears one of the names Essentials lets see its
// internals, only so that it may fill that member as a platform does.
namespace Melnolix.Host;

public sealed class HostFileResult(string fullPath) : FileResult(fullPath)
{
    internal override Task<Stream> PlatformOpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
}
