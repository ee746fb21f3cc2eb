/*
 * Code-behind for a content view that only loads its XAML layout.
 */
namespace Melnolix.SDK.UI;


public partial class VaciloOuElogioCTAView : ContentView
{
	public VaciloOuElogioCTAView()
	{
		InitializeComponent();
	}
}
