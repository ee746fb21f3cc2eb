/*
 * Code-behind for a MAUI content view whose constructor loads its XAML-defined layout.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Melnolix.SDK.UI;

public partial class SetaNavegacaoView : ContentView
{
	public SetaNavegacaoView()
	{
		InitializeComponent();
	}
}
