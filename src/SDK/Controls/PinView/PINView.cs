/*
 * Draws a PIN field as one numeric Entry inside a Border, not as one box per digit. The entry's
 * text, maximum length and text colour follow PINValue, PINLength and Color, and the Border's
 * outline follows BoxBorderColorBrush. BoxShape sets the Border's shape through its change
 * callback. Focus and unfocus swap the outline between BoxFocusColor and BoxBorderColorBrush. With
 * AutoDismissKeyboard on, a code typed to full length takes the focus away.
 */
using Melnolix.SDK.Controls.PinView.Helpers;
using Microsoft.Maui.Controls.Shapes;

namespace Melnolix.SDK.Controls.PinView;

/// <summary>
/// Campo de código numérico de PINLength dígitos numa caixa. PINValue acompanha o código digitado
/// nos dois sentidos.
/// </summary>
public class PINView : ContentView
{
    public static readonly BindableProperty PINValueProperty = BindableProperty.Create(nameof(PINValue), typeof(string), typeof(PINView), null, BindingMode.TwoWay);

    public static readonly BindableProperty PINLengthProperty = BindableProperty.Create(nameof(PINLength), typeof(int), typeof(PINView), Constants.DefaultPINLength);

    public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(PINView), Constants.DefaultColor);

    /// <summary>
    /// Circle gives an ellipse, Squere gives a rectangle, and any other value gives a rectangle
    /// with corners of radius 10. This runs only once the value differs from what is stored, so it
    /// never runs for the Circle default.
    /// </summary>
    public static readonly BindableProperty BoxShapeProperty = BindableProperty.Create(nameof(BoxShape), typeof(BoxShapeType), typeof(PINView), BoxShapeType.Circle,
        propertyChanged: (bindable, oldValue, newValue) => ((PINView)bindable)._caixa.StrokeShape = (BoxShapeType)newValue switch
        {
            BoxShapeType.Circle => new Ellipse(),
            BoxShapeType.Squere => new Rectangle(),
            _ => new RoundRectangle { CornerRadius = 10 }
        });

    public static readonly BindableProperty BoxFocusAnimationProperty = BindableProperty.Create(nameof(BoxFocusAnimation), typeof(FocusAnimationType), typeof(PINView), FocusAnimationType.None);

    public static readonly BindableProperty BoxFocusColorProperty = BindableProperty.Create(nameof(BoxFocusColor), typeof(Color), typeof(PINView));

    public static readonly BindableProperty BoxBorderColorBrushProperty = BindableProperty.Create(nameof(BoxBorderColorBrush), typeof(Brush), typeof(PINView));

    public static readonly BindableProperty AutoDismissKeyboardProperty = BindableProperty.Create(nameof(AutoDismissKeyboard), typeof(bool), typeof(PINView), false);

    /// <summary>
    /// Kept as a field so the shape callback and the focus handlers can reach the same box.
    /// </summary>
    private readonly Border _caixa = new() { Padding = 5, BackgroundColor = Constants.DefaultBoxBackgroundColor, StrokeThickness = 2 };

    public string PINValue
    {
        get => (string)GetValue(PINValueProperty);
        set => SetValue(PINValueProperty, value);
    }

    public int PINLength
    {
        get => (int)GetValue(PINLengthProperty);
        set => SetValue(PINLengthProperty, value);
    }

    public Color Color
    {
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }

    public BoxShapeType BoxShape
    {
        get => (BoxShapeType)GetValue(BoxShapeProperty);
        set => SetValue(BoxShapeProperty, value);
    }

    public FocusAnimationType BoxFocusAnimation
    {
        get => (FocusAnimationType)GetValue(BoxFocusAnimationProperty);
        set => SetValue(BoxFocusAnimationProperty, value);
    }

    public Color BoxFocusColor
    {
        get => (Color)GetValue(BoxFocusColorProperty);
        set => SetValue(BoxFocusColorProperty, value);
    }

    public Brush BoxBorderColorBrush
    {
        get => (Brush)GetValue(BoxBorderColorBrushProperty);
        set => SetValue(BoxBorderColorBrushProperty, value);
    }

    public bool AutoDismissKeyboard
    {
        get => (bool)GetValue(AutoDismissKeyboardProperty);
        set => SetValue(AutoDismissKeyboardProperty, value);
    }

    public PINView()
    {
        // Wide letter spacing spreads the digits across the box. The minimum width is four box
        // sizes, whatever PINLength is.
        var entrada = new Entry { Keyboard = Keyboard.Numeric, HorizontalTextAlignment = TextAlignment.Center, FontSize = 24, CharacterSpacing = Constants.DefaultBoxSpacing * 2, MinimumWidthRequest = Constants.DefaultBoxSize * 4 };
        entrada.SetBinding(Entry.TextProperty, new Binding(nameof(PINValue), BindingMode.TwoWay, source: this));
        // MaxLength stops typing at PINLength characters, so reaching that length in TextChanged
        // means the code is complete.
        entrada.SetBinding(Entry.MaxLengthProperty, new Binding(nameof(PINLength), source: this));
        entrada.SetBinding(Entry.TextColorProperty, new Binding(nameof(Color), source: this));
        _caixa.SetBinding(Border.StrokeProperty, new Binding(nameof(BoxBorderColorBrush), source: this));
        // Set by hand to match the Circle default, because the BoxShape callback never applies
        // that default.
        _caixa.StrokeShape = new Ellipse();
        _caixa.Content = entrada;

        // O código completo fecha o teclado quando AutoDismissKeyboard pede.
        entrada.TextChanged += (sender, e) =>
        {
            // Example with PINLength 6: the sixth digit makes the length 6 and the entry loses
            // focus. A null text fails the comparison and leaves the focus alone.
            if (AutoDismissKeyboard && e.NewTextValue?.Length == PINLength)
                entrada.Unfocus();
        };
        // With no BoxFocusColor set, the outline stays as it was; otherwise the colour is used as
        // a solid brush.
        entrada.Focused += (sender, e) => { if (BoxFocusColor != null) _caixa.Stroke = BoxFocusColor; };
        // Restores whatever BoxBorderColorBrush holds at the moment focus leaves.
        entrada.Unfocused += (sender, e) => _caixa.Stroke = BoxBorderColorBrush;

        Content = _caixa;
    }
}
