/*
 * Mopups popup page that only loads its XAML layout, with no behavior.
 */
using Mopups.Pages;

namespace Melnolix.Pages.Popups;

public partial class AguardePopup : PopupPage
{
    public AguardePopup()
    {
        InitializeComponent();
    }
}
