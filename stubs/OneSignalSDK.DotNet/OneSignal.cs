// Stand-in for OneSignalSDK.DotNet (push notifications are a service that can't be had here): it
// records the logged-in external id, the e-mails and the tags; nothing is sent.
namespace OneSignalSDK.DotNet.Core.Debug
{
    public enum LogLevel { ERROR }
}

namespace OneSignalSDK.DotNet
{
    public static class OneSignal
    {
        public static DebugManager Debug { get; } = new();
        public static NotificationsManager Notifications { get; } = new();
        public static UserManager User { get; } = new();

        public static string? ExternalId { get; private set; }

        public static void Initialize(string appId)
        {
        }

        public static void Login(string externalId) => ExternalId = externalId;

        public static void Logout()
        {
            ExternalId = null;
            User.Emails.Clear();
            User.Tags.Clear();
        }
    }

    public class DebugManager
    {
        public Core.Debug.LogLevel LogLevel { get; set; }
    }

    public class NotificationsManager
    {
        /// <summary>The person answers the prompt as the app asks.</summary>
        public Task<bool> RequestPermissionAsync(bool enableAlert) => Task.FromResult(enableAlert);
    }

    public class UserManager
    {
        public List<string> Emails { get; } = new();
        public Dictionary<string, string> Tags { get; } = new();

        public void AddEmail(string email) => Emails.Add(email);

        public void AddTag(string key, string value) => Tags[key] = value;

        public void RemoveTag(string key) => Tags.Remove(key);
    }
}
