// Stand-in for Mopups: a popup is a page pushed modally on the current window.
namespace Mopups.Enums
{
    public enum MoveAnimationOptions { Bottom }
}

namespace Mopups.Animations
{
    public interface IPopupAnimation
    {
    }

    public class MoveAnimation : IPopupAnimation
    {
        public Enums.MoveAnimationOptions PositionIn { get; set; }
        public Enums.MoveAnimationOptions PositionOut { get; set; }
    }
}

namespace Mopups.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked { get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty); set => SetValue(CloseWhenBackgroundIsClickedProperty, value); }

        public Animations.IPopupAnimation? Animation { get; set; }
    }
}

namespace Mopups.Interfaces
{
    public interface IPopupNavigation
    {
        Task PushAsync(Pages.PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }
}

namespace Mopups.Services
{
    /// <summary>
    /// Popups go on the first window's modal stack; Animation and CloseWhenBackgroundIsClicked have
    /// no effect, unlike Mopups, which animates popups and closes them on background taps.
    /// </summary>
    public class MopupService : Interfaces.IPopupNavigation
    {
        public static Interfaces.IPopupNavigation Instance { get; } = new MopupService();

        static INavigation Navigation => Application.Current!.Windows[0].Page!.Navigation;

        public Task PushAsync(Pages.PopupPage page, bool animate = true) =>
            MainThread.InvokeOnMainThreadAsync(() => Navigation.PushModalAsync(page, animate));

        public Task PopAsync(bool animate = true) =>
            MainThread.InvokeOnMainThreadAsync(() => Navigation.PopModalAsync(animate));
    }
}
