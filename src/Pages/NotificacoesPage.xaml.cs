/*
 * Content page that only loads its XAML-defined layout and adds no further code-behind logic.
 */
namespace Melnolix.Pages;

public partial class NotificacoesPage : ContentPage
{
    public NotificacoesPage()
    {
        InitializeComponent();
    }
    
}
