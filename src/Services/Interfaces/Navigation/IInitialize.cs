/*
 * Lets a page or view model receive the parameter passed when navigating to it.
 */
namespace Melnolix.Services.Interfaces.Navigation;
public interface IInitialize
{
    void Initialize(object parameter);
}
