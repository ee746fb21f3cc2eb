/*
 * A rating prompt showing a question label with yes and no buttons, where either button opens a
 * feedback page as a modal over the current Shell. The page receives the answer as a boolean and
 * the bound ContentId. The question text is a bindable property whose change callback writes it
 * into the label.
 */
using Melnolix.Pages;

namespace Melnolix.SDK.UI;

public partial class AvaliadorDeConteudoView : ContentView
{
	public static readonly BindableProperty ConteudoUtilTextoProperty =
		BindableProperty.Create(propertyName: nameof(ConteudoUtilTexto),
		returnType: typeof(string), declaringType: typeof(AvaliadorDeConteudoView),
		defaultValue: "Este conteúdo foi útil?",
		defaultBindingMode: BindingMode.TwoWay,
		propertyChanged: OnConteudoUtilTextoChanged);

	public string ConteudoUtilTexto
	{
		get => (string)GetValue(ConteudoUtilTextoProperty);
		set => SetValue(ConteudoUtilTextoProperty, value);
	}

	/// <summary>
	/// Acts only when the new value is a string, so setting null leaves the label's previous text.
	/// Like any change callback, it does not run for the default value.
	/// </summary>
	private static void OnConteudoUtilTextoChanged(BindableObject bindable, object oldValue, object newValue)
	{
		if (bindable is AvaliadorDeConteudoView me && newValue is string newString)
			me.ConteudoUtilLabel.Text = newString;
	}



    /// <summary>
    /// There is no default, so an unbound ContentId reaches the feedback page as null.
    /// </summary>
    public static readonly BindableProperty ContentIdProperty =
        BindableProperty.Create(propertyName: nameof(ContentId),
            returnType: typeof(string), declaringType: typeof(AvaliadorDeConteudoView));

    public string ContentId
    {
        get => (string)GetValue(ContentIdProperty);
        set => SetValue(ContentIdProperty, value);
    }

    public AvaliadorDeConteudoView()
	{
		InitializeComponent();
	}

    private async void btnSim_OnClicked(object sender, EventArgs e){
        // Passes true for yes; btnNao passes false.
        await Shell.Current.Navigation.PushModalAsync(new FornecerFeedBackPage(true, this.ContentId));
    }

    private async void btnNao_OnClicked(object sender, EventArgs e){
        await Shell.Current.Navigation.PushModalAsync(new FornecerFeedBackPage(false, this.ContentId));
    }
}
