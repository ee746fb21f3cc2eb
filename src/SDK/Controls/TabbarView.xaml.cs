/*
 * Tab bar control where tapping a tab gives a haptic click, navigates to that tab's Shell route,
 * then raises OnTabClicked with a key string. Every tab except home is dimmed to 0.2 opacity, and
 * its taps are ignored, while the user context has no Pessoa2. Tapping home does no navigation: it
 * re-checks the dimming and raises "home".
 */
using Sentry;


namespace Melnolix.SDK.Controls;

public partial class TabbarView : ContentView
{
    private static string selectedTab = "home";
    /// <summary>
    /// Keys passed are "home", "metas", "calendario", "videos", or the SelecionarVaciloOuElogioPage
    /// type name.
    /// </summary>
    public event EventHandler<string> OnTabClicked;

    public TabbarView()
    {
        InitializeComponent();

        // Dimming is worked out here once, and again on each home tap.
        BloqueiaTabView();
    }

    /// <summary>
    /// Sets opacity to 0.2 when Pessoa2 is null and to 1 otherwise. A null context or Casal throws
    /// before any opacity is set, and the exception goes to Sentry.
    /// </summary>
    private void BloqueiaTabView()
    {
        try
        {
            var context = App.GetUserContext();
            tabMetas.Opacity = context.Casal.Pessoa2 == null ? 0.2 : 1;
            tabVacilos.Opacity = context.Casal.Pessoa2 == null ? 0.2 : 1;
            tabCalendario.Opacity = context.Casal.Pessoa2 == null ? 0.2 : 1;
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }

    private async void OpenHomePage_OnTapped(object sender, TappedEventArgs e)
    {
        BloqueiaTabView();
        HapticFeedback.Perform(HapticFeedbackType.Click);
        OnTabClicked?.Invoke(this, "home");
        ChangeSelectedImageColor(sender);
    }

    private async void OpenMetasCasalPage_OnTapped(object sender, TappedEventArgs e)
    {
        // Null-conditional access means a missing context or Casal also blocks the tap, not just a
        // missing Pessoa2.
        if (App.GetUserContext()?.Casal?.Pessoa2 == null)
        {
            return;
        }

        HapticFeedback.Perform(HapticFeedbackType.Click);
        await Shell.Current.GoToAsync("metasPage");
        // The event is raised only after GoToAsync has finished.
        OnTabClicked?.Invoke(this, "metas");
        ChangeSelectedImageColor(sender);
    }

    private async void OpenCalendarPage_OnTapped(object sender, TappedEventArgs e)
    {
        if (App.GetUserContext()?.Casal?.Pessoa2 == null)
        {
            return;
        }

        HapticFeedback.Perform(HapticFeedbackType.Click);
        await Shell.Current.GoToAsync("CalendarViewPage");
        OnTabClicked?.Invoke(this, "calendario");
        ChangeSelectedImageColor(sender);
    }

    private async void OpenVacilosPage_OnTapped(object sender, TappedEventArgs e)
    {
        if (App.GetUserContext()?.Casal?.Pessoa2 == null)
        {
            return;
        }

        HapticFeedback.Perform(HapticFeedbackType.Click);
        await Shell.Current.GoToAsync("SelecionarVaciloOuElogioPage");
        // This key is the page type name rather than a short literal like the other tabs use.
        OnTabClicked?.Invoke(this, nameof(SelecionarVaciloOuElogioPage));
        ChangeSelectedImageColor(sender);
    }

    private async void OpenNotificacoes_Tapped(object sender, TappedEventArgs e)
    {
        if (App.GetUserContext()?.Casal?.Pessoa2 == null) return;

        HapticFeedback.Perform(HapticFeedbackType.Click);
        await Shell.Current.GoToAsync("videos");
        OnTabClicked?.Invoke(this, "videos");
        ChangeSelectedImageColor(sender);
    }

    private void ResetAllIconsToOriginal()
    {
        // Clears behaviors and sets scale back to 1 on the home, metas, vacilos and calendario
        // tabs.
        tabHome.Behaviors.Clear();
        tabHome.Scale = 1;

        tabMetas.Behaviors.Clear();
        tabMetas.Scale = 1;

        tabVacilos.Behaviors.Clear();
        tabVacilos.Scale = 1;

        tabCalendario.Behaviors.Clear();
        tabCalendario.Scale = 1;
    }


    private void ChangeSelectedImageColor(object sender)
    {
    }
}
