// Stand-in for InputKit.Maui: a group of radio buttons that keeps the checked button's Value as
// SelectedItem and runs SelectedItemChangedCommand.
using System.Windows.Input;

namespace InputKit.Shared.Controls;

public class RadioButtonGroupView : StackLayout
{
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadioButtonGroupView), defaultBindingMode: BindingMode.TwoWay);
    public static readonly BindableProperty SelectedItemChangedCommandProperty = BindableProperty.Create(nameof(SelectedItemChangedCommand), typeof(ICommand), typeof(RadioButtonGroupView));
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(RadioButtonGroupView));

    public object? SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    public ICommand? SelectedItemChangedCommand { get => (ICommand?)GetValue(SelectedItemChangedCommandProperty); set => SetValue(SelectedItemChangedCommandProperty, value); }
    public object? CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    internal void Select(RadioButton checkedButton)
    {
        foreach (var button in this.GetVisualTreeDescendants().OfType<RadioButton>().Where(b => b != checkedButton))
            button.IsChecked = false;

        SelectedItem = checkedButton.Value;
        if (SelectedItemChangedCommand?.CanExecute(CommandParameter) == true)
            SelectedItemChangedCommand.Execute(CommandParameter);
    }
}

/// <summary>
/// A Label that shows only its Text: CircleColor, Color and TextFontSize are kept but not drawn or
/// applied, unlike InputKit, which draws a check circle.
/// </summary>
public class RadioButton : Label
{
    public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false,
        propertyChanged: (b, _, novo) => { if (novo is true) ((RadioButton)b).Group()?.Select((RadioButton)b); });
    public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(RadioButton));
    public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(RadioButton), 14.0);
    public static readonly BindableProperty CircleColorProperty = BindableProperty.Create(nameof(CircleColor), typeof(Color), typeof(RadioButton));
    public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(RadioButton));

    public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    public object? Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }
    public Color CircleColor { get => (Color)GetValue(CircleColorProperty); set => SetValue(CircleColorProperty, value); }
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

    public RadioButton()
    {
        // A tap checks the button.
        GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsChecked = true) });
    }

    RadioButtonGroupView? Group()
    {
        var parent = Parent;
        while (parent is not null and not RadioButtonGroupView)
            parent = parent.Parent;
        return parent as RadioButtonGroupView;
    }
}
