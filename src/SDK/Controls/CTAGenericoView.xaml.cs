/*
 * Exposes a title, a description, an image and an arrow image as bindable properties, so a
 * consumer can set or bind them like any built-in control property. The XAML part reads these
 * values through the content's binding context, which the constructor points at the view itself.
 * Values therefore flow from the consumer's bindings into the properties and on to the inner
 * elements.
 */
namespace Melnolix.SDK.Controls;

public partial class CTAGenericoView : ContentView
{
	/// <summary>
	/// Each property defaults to null and binds two-way by default, so bindings need no explicit
	/// Mode to write back.
	/// </summary>
	public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(CTAGenericoView), null, BindingMode.TwoWay, null, null, null, null, null);

	public static readonly BindableProperty DescriptionProperty = BindableProperty.Create("Description", typeof(string), typeof(CTAGenericoView), null, BindingMode.TwoWay, null, null, null, null, null);

	public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create("ImageSource", typeof(ImageSource), typeof(CTAGenericoView), null, BindingMode.TwoWay, null, null, null, null, null);

	public static readonly BindableProperty ArrowImageSourceProperty = BindableProperty.Create("ArrowImageSource", typeof(ImageSource), typeof(CTAGenericoView), null, BindingMode.TwoWay, null, null, null, null, null);

	/// <summary>
	/// The wrappers only cast the stored value, so an unset property reads as null.
	/// </summary>
	public string Title
	{
		get
		{
			return (string)GetValue(TitleProperty);
		}
		set
		{
			SetValue(TitleProperty, value);
		}
	}

	public string Description
	{
		get
		{
			return (string)GetValue(DescriptionProperty);
		}
		set
		{
			SetValue(DescriptionProperty, value);
		}
	}

	public ImageSource ImageSource
	{
		get
		{
			return (ImageSource)GetValue(ImageSourceProperty);
		}
		set
		{
			SetValue(ImageSourceProperty, value);
		}
	}

	public ImageSource ArrowImageSource
	{
		get
		{
			return (ImageSource)GetValue(ArrowImageSourceProperty);
		}
		set
		{
			SetValue(ArrowImageSourceProperty, value);
		}
	}

	public CTAGenericoView()
	{
		// This must run before the next line, because Content is only assigned when the XAML loads
		// and would otherwise be null.
		InitializeComponent();
		// Makes the view the context of its own content only, so bindings a consumer sets on this
		// control resolve against the parent page.
		Content.BindingContext = this;
	}
}
