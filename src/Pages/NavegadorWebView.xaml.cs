/*
 * Displays the given URL in a web view and closes itself by popping the modal stack when the
 * button is clicked.
 */
namespace Melnolix.Pages;

public partial class NavegadorWebView : ContentPage
{
    public NavegadorWebView(string url)
    {
        InitializeComponent();
        webView.Source = url;
    }

    private void Button_OnClicked(object sender, EventArgs e)
    {
        Shell.Current.Navigation.PopModalAsync();
    }

    private void WebView_OnNavigated(object sender, WebNavigatedEventArgs e)
    {
        // This fires after every navigation, so the wait element stays hidden from the first
        // completed load onward.
        wait.IsVisible = false;
    }

}
