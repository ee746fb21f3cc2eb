/*
 * Mopups popup that shows a caller-supplied title and message in two labels.
 */
using Mopups.Pages;

namespace Melnolix.Pages.Popups;

public partial class InfoModalPopup : PopupPage
{
    public InfoModalPopup(string Title, string Message)
	{
		InitializeComponent();
		TitleLabel.Text = Title;
		MessageLabel.Text = Message;
	}
}
