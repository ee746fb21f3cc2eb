/*
 * Page whose constructor only loads its XAML-defined layout, with no further logic.
 */
namespace Melnolix.Pages;

public partial class ReportarProblemaPage : ContentPage
{
	public ReportarProblemaPage()
	{
		InitializeComponent();
	}
}
