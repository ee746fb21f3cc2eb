/*
 * Code-behind for a XAML-defined view whose constructor only builds the markup's element tree
 * through InitializeComponent.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Melnolix.SDK.UI;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CaixinhaDoVaciloCTAView : ContentView
{
    public CaixinhaDoVaciloCTAView()
	{
		InitializeComponent();
    }
}
