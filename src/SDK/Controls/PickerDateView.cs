/*
 * A labelled DatePicker built in code, with the label and the picker bound to this view's own
 * LabelText and SelectedDate and stacked 5 apart.
 */
namespace Melnolix.SDK.Controls;

/// <summary>
/// Seletor de data com rótulo. SelectedDate acompanha a data escolhida nos dois sentidos.
/// </summary>
public class PickerDateView : ContentView
{
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(PickerDateView));

    /// <summary>
    /// DateTime.Today is read once, when this static field is set up. An unset SelectedDate
    /// therefore holds the day the type was first used, not the day each view is made.
    /// </summary>
    public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(PickerDateView), DateTime.Today, BindingMode.TwoWay);

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public DateTime SelectedDate
    {
        get => (DateTime)GetValue(SelectedDateProperty);
        set => SetValue(SelectedDateProperty, value);
    }

    public PickerDateView()
    {
        var label = new Label { FontFamily = "InterSemiBold", TextColor = Colors.White };
        label.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));
        // Day and month are zero-padded, and the year has four digits.
        var picker = new DatePicker { Format = "dd/MM/yyyy", TextColor = Colors.White };
        // TwoWay carries the user's pick back into SelectedDate, whose own TwoWay default passes
        // it on to the page.
        picker.SetBinding(DatePicker.DateProperty, new Binding(nameof(SelectedDate), BindingMode.TwoWay, source: this));

        Content = new VerticalStackLayout { Spacing = 5, Children = { label, picker } };
    }
}
