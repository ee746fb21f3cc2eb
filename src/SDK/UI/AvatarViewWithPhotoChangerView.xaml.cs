/*
 * Shows an avatar whose image follows the bindable UrlFotoSelecionada property, with a fallback
 * image when the value is null.
 */
namespace Melnolix.SDK.UI;

public partial class AvatarViewWithPhotoChangerView : ContentView
{
	
	public static readonly BindableProperty UrlFotoSelecionadaProperty =
		BindableProperty.Create(propertyName: nameof(UrlFotoSelecionada),
		returnType: typeof(string), declaringType: typeof(AvatarViewWithPhotoChangerView),
		defaultValue: null,
		propertyChanged: OnUrlFotoSelecionadaChanged);

	public string UrlFotoSelecionada
	{
		get => (string)GetValue(UrlFotoSelecionadaProperty);
		set => SetValue(UrlFotoSelecionadaProperty, value);
	}

	/// <summary>
	/// Because the default is null and null to null is no change, the fallback appears only when a
	/// non-null URL is later cleared.
	/// </summary>
	private static void OnUrlFotoSelecionadaChanged(BindableObject bindable, object oldValue, object newValue)
	{
        //Seta a foto no Avatar
        ((AvatarViewWithPhotoChangerView)bindable).avatarView.ImageSource = newValue?.ToString() ?? "no_image_profile";
	}

    public AvatarViewWithPhotoChangerView()
	{
		InitializeComponent();
        // Makes the view its own binding source for its XAML.
        BindingContext = this;
    }
}
