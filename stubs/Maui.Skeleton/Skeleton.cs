// Stand-in for Maui.Skeleton: the attached properties the app sets, kept on each view.
namespace Maui.Skeleton.Animations
{
    public enum AnimationTypes { Fade }
}

namespace Maui.Skeleton
{
    /// <summary>
    /// The properties are only stored: setting IsBusy draws no placeholder shapes and runs no
    /// animation, unlike Maui.Skeleton.
    /// </summary>
    public static class Skeleton
    {
        public static readonly BindableProperty IsBusyProperty = BindableProperty.CreateAttached("IsBusy", typeof(bool), typeof(Skeleton), false);
        public static readonly BindableProperty IsParentProperty = BindableProperty.CreateAttached("IsParent", typeof(bool), typeof(Skeleton), false);
        public static readonly BindableProperty HideProperty = BindableProperty.CreateAttached("Hide", typeof(bool), typeof(Skeleton), false);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(Skeleton), null);
        public static readonly BindableProperty AnimationProperty = BindableProperty.CreateAttached("Animation", typeof(DefaultAnimation), typeof(Skeleton), null);

        public static bool GetIsBusy(BindableObject b) => (bool)b.GetValue(IsBusyProperty);
        public static void SetIsBusy(BindableObject b, bool value) => b.SetValue(IsBusyProperty, value);
        public static bool GetIsParent(BindableObject b) => (bool)b.GetValue(IsParentProperty);
        public static void SetIsParent(BindableObject b, bool value) => b.SetValue(IsParentProperty, value);
        public static bool GetHide(BindableObject b) => (bool)b.GetValue(HideProperty);
        public static void SetHide(BindableObject b, bool value) => b.SetValue(HideProperty, value);
        public static Color GetBackgroundColor(BindableObject b) => (Color)b.GetValue(BackgroundColorProperty);
        public static void SetBackgroundColor(BindableObject b, Color value) => b.SetValue(BackgroundColorProperty, value);
        public static DefaultAnimation GetAnimation(BindableObject b) => (DefaultAnimation)b.GetValue(AnimationProperty);
        public static void SetAnimation(BindableObject b, DefaultAnimation value) => b.SetValue(AnimationProperty, value);
    }

    public class DefaultAnimation : IMarkupExtension<DefaultAnimation>
    {
        public Animations.AnimationTypes Source { get; set; }

        public DefaultAnimation ProvideValue(IServiceProvider serviceProvider) => this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
