/*
 * Declares a navigation interface that has no members.
 */
namespace Melnolix.Services.Navigation
{
    public interface INavigation
    {
    }
}
