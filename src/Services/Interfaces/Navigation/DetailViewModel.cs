/*
 * Accepts a navigation parameter through IInitialize and ignores it.
 */
namespace Melnolix.Services.Interfaces.Navigation;

public class DetailViewModel : IInitialize
{
    public void Initialize(object parameter)
    {
    }
}
