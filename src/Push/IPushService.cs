/*
 * Links a user id to push notifications and removes that link at logout.
 */
namespace Melnolix.Push
{
    public interface IPushService
    {
        Task RegisterUser(string userId);
        Task Loggout();
    }
}
