/*
 * Loads the shell's XAML, then sets as binding context the AppShellViewModel returned by
 * ServicesProvider.
 */
using Melnolix.Provider;
using Melnolix.ViewModels;

namespace Melnolix;

public partial class UnauthenticatedAppShell : Shell
{
    public UnauthenticatedAppShell()
    {
        InitializeComponent();
        BindingContext = ServicesProvider.GetService<AppShellViewModel>();
    }
}
