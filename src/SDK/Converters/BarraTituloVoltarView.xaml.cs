/*
 * A back-navigation title bar. Its Title property is pushed into the lblTitulo label on each
 * change, and a tap pops the current Shell page.
 */
using Melnolix.SDK.Controls;

namespace Melnolix.SDK.Converters;

public partial class BarraTituloVoltarView : ContentView
{
    /// <summary>
    /// The default "Voltar" does not raise OnTitleChanged, so lblTitulo shows its markup text until
    /// Title is set.
    /// </summary>
    public static readonly BindableProperty TitleProperty =
    BindableProperty.Create(
        "Title",
        typeof(string),
        typeof(BarraTituloVoltarView),
        "Voltar",
        BindingMode.OneWay,
        propertyChanged: OnTitleChanged);
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    /// <summary>
    /// Assumes the bindable is always this view; a null value leaves the label empty.
    /// </summary>
    private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var self = bindable as BarraTituloVoltarView;
        self.lblTitulo.Text = newValue?.ToString();
    }

    public BarraTituloVoltarView()
    {

        InitializeComponent();

    }

    /// <summary>
    /// Tap handlers return void, so the pop is awaited inside this async void method.
    /// </summary>
    private async void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {

        await Shell.Current.Navigation.PopAsync();
    }

}
