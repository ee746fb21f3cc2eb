/*
 * A banner divider whose visibility, image source and text are bindable properties, with the view
 * set as its own binding context. Only IsBannerVisible has a change callback, which copies the
 * flag into the view's IsVisible.
 */
namespace Melnolix.SDK.UI;

public partial class BannerDivisorView : ContentView
{
	public static readonly BindableProperty IsBannerVisibleProperty =
        BindableProperty.Create(nameof(IsBannerVisible), typeof(bool), typeof(BannerDivisorView), defaultValue:true, defaultBindingMode:BindingMode.TwoWay, propertyChanged: OnIsBannerVisibleChanged);
    
	public bool IsBannerVisible
	{
		get => (bool)GetValue(IsBannerVisibleProperty);
		set => SetValue(IsBannerVisibleProperty, value);
	}

	/// <summary>
	/// The default true matches IsVisible's default, so nothing needs syncing until the flag
	/// changes. Setting it to false hides the whole view.
	/// </summary>
	private static void OnIsBannerVisibleChanged(BindableObject bindable, object oldValue, object newValue)
	{
        ((BannerDivisorView)bindable).IsVisible = (bool)newValue;
	}

    /// <summary>
    /// Source and Text have no change callbacks, so they reach the screen only through bindings.
    /// </summary>
    public static readonly BindableProperty SourceProperty =
        BindableProperty.Create(nameof(Source), typeof(string), typeof(BannerDivisorView));
	public string Source
	{
		get => (string)GetValue(SourceProperty);
		set => SetValue(SourceProperty, value);
	}

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(BannerDivisorView));
	public string Text
	{
		get => (string)GetValue(TextProperty);
		set => SetValue(TextProperty, value);
	}

	public BannerDivisorView()
	{
		InitializeComponent();
        BindingContext = this;
    }
}
