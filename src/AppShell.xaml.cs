/*
 * Builds the shell from XAML, then binds it to an AppShellViewModel from ServicesProvider.
 */
using Melnolix.Provider;
using Melnolix.ViewModels;

namespace Melnolix
{
  public partial class AppShell : Shell 
  {
    public AppShell() 
    {
      InitializeComponent();

      BindingContext = ServicesProvider.GetService<AppShellViewModel>();
    }
  }
}
