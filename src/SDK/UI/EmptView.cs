/*
 * Builds an empty-list notice in code: a larger title, a light grey description and a purple
 * button stacked 10 apart. Each part is bound to this view's own properties. The button stays
 * hidden until IsButtonVisible is true, and its taps come out as ButtonClicked.
 */
namespace Melnolix.SDK.UI;

/// <summary>
/// Aviso de lista vazia: título, descrição e um botão opcional que dispara ButtonClicked.
/// </summary>
public class EmptView : ContentView
{
    public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(EmptView));

    public static readonly BindableProperty DescriptionTextProperty = BindableProperty.Create(nameof(DescriptionText), typeof(string), typeof(EmptView));

    public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(EmptView));

    public static readonly BindableProperty IsButtonVisibleProperty = BindableProperty.Create(nameof(IsButtonVisible), typeof(bool), typeof(EmptView), false);

    public event EventHandler ButtonClicked;

    public string TitleText
    {
        get => (string)GetValue(TitleTextProperty);
        set => SetValue(TitleTextProperty, value);
    }

    public string DescriptionText
    {
        get => (string)GetValue(DescriptionTextProperty);
        set => SetValue(DescriptionTextProperty, value);
    }

    public string ButtonText
    {
        get => (string)GetValue(ButtonTextProperty);
        set => SetValue(ButtonTextProperty, value);
    }

    public bool IsButtonVisible
    {
        get => (bool)GetValue(IsButtonVisibleProperty);
        set => SetValue(IsButtonVisibleProperty, value);
    }

    public EmptView()
    {
        // Font sizes and colours are fixed here; only the texts and the button's visibility come
        // from outside.
        var titulo = new Label { FontFamily = "InterBold", FontSize = 16, HorizontalTextAlignment = TextAlignment.Center };
        titulo.SetBinding(Label.TextProperty, new Binding(nameof(TitleText), source: this));
        var descricao = new Label { FontFamily = "InterRegular", FontSize = 12, HorizontalTextAlignment = TextAlignment.Center, TextColor = Colors.LightGray };
        descricao.SetBinding(Label.TextProperty, new Binding(nameof(DescriptionText), source: this));
        var botao = new Button { BackgroundColor = Color.FromArgb("#6F2581") };
        botao.SetBinding(Button.TextProperty, new Binding(nameof(ButtonText), source: this));
        // IsVisibleProperty is the one EmptView inherits from VisualElement, bound here on the
        // button. Its false default keeps the button hidden when a page never sets
        // IsButtonVisible.
        botao.SetBinding(IsVisibleProperty, new Binding(nameof(IsButtonVisible), source: this));
        // Re-raised with the view as sender, so handlers see the EmptView rather than the inner
        // Button. The tap's EventArgs pass through unchanged.
        botao.Clicked += (sender, e) => ButtonClicked?.Invoke(this, e);

        Content = new VerticalStackLayout { Spacing = 10, Children = { titulo, descricao, botao } };
    }
}
