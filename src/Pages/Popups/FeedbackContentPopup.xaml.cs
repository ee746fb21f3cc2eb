/*
 * Mopups popup page whose constructor just builds the layout declared in XAML.
 */
using Mopups.Pages;

namespace Melnolix.Pages.Popups;

public partial class FeedbackContentPopup : PopupPage
{
    public FeedbackContentPopup()
    {
        InitializeComponent();
    }
}
