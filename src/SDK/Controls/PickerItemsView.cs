/*
 * Wraps a Picker and a label, with ItemsSource and SelectedItem bound from the inner picker to
 * this view's own properties. DisplayMemberPath is not bound; its change callback builds a new
 * ItemDisplayBinding on the picker each time it is set. Each change of SelectedItem raises
 * SelectedItemChanged with this view as sender, whether the user picked it or the page set it.
 */
using System.Collections;

namespace Melnolix.SDK.Controls;

/// <summary>
/// Lista de escolha com rótulo. DisplayMemberPath diz o que mostrar de cada item ("." mostra o
/// próprio item) e SelectedItemChanged avisa cada nova escolha.
/// </summary>
public class PickerItemsView : ContentView
{
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(PickerItemsView));

    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(PickerItemsView));

    public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(PickerItemsView),
        propertyChanged: (bindable, oldValue, newValue) => ((PickerItemsView)bindable)._picker.ItemDisplayBinding = new Binding((string)newValue ?? "."));

    /// <summary>
    /// The callback runs only when the stored value changes, so choosing the same item again raises
    /// nothing. EventArgs.Empty carries no data, so handlers read SelectedItem.
    /// </summary>
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PickerItemsView), null, BindingMode.TwoWay,
        propertyChanged: (bindable, oldValue, newValue) => ((PickerItemsView)bindable).SelectedItemChanged?.Invoke(bindable, EventArgs.Empty));

    public event EventHandler SelectedItemChanged;

    private readonly Picker _picker = new() { TextColor = Colors.White };

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public IList ItemsSource
    {
        get => (IList)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public string DisplayMemberPath
    {
        get => (string)GetValue(DisplayMemberPathProperty);
        set => SetValue(DisplayMemberPathProperty, value);
    }

    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public PickerItemsView()
    {
        var label = new Label { FontFamily = "InterSemiBold", TextColor = Colors.White };
        label.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));
        _picker.SetBinding(Picker.ItemsSourceProperty, new Binding(nameof(ItemsSource), source: this));
        // TwoWay lets a pick made in the picker reach SelectedItem, whose callback then raises the
        // event.
        _picker.SetBinding(Picker.SelectedItemProperty, new Binding(nameof(SelectedItem), BindingMode.TwoWay, source: this));

        Content = new VerticalStackLayout { Spacing = 5, Children = { label, _picker } };
    }
}
