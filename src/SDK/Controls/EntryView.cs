/*
 * Builds a labelled text field in code: a white label stacked 5 above a CustomEntry, with each
 * inner property bound back to this view's own bindable properties. A page sets or binds
 * LabelText, EntryText and the rest on the view, and the inner controls follow them. Typed text
 * flows the other way, from the Entry back into EntryText.
 */
namespace Melnolix.SDK.Controls;

/// <summary>
/// Campo de texto com rótulo. EntryText acompanha o texto digitado nos dois sentidos.
/// </summary>
public class EntryView : ContentView
{
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(EntryView));

    /// <summary>
    /// TwoWay by default, so a page that binds EntryText without naming a mode still receives what
    /// is typed.
    /// </summary>
    public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(nameof(EntryText), typeof(string), typeof(EntryView), defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty EntryPlaceholderProperty = BindableProperty.Create(nameof(EntryPlaceholder), typeof(string), typeof(EntryView));

    public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(EntryView), Keyboard.Default);

    public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(EntryView), false);

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public string EntryText
    {
        get => (string)GetValue(EntryTextProperty);
        set => SetValue(EntryTextProperty, value);
    }

    public string EntryPlaceholder
    {
        get => (string)GetValue(EntryPlaceholderProperty);
        set => SetValue(EntryPlaceholderProperty, value);
    }

    public Keyboard Keyboard
    {
        get => (Keyboard)GetValue(KeyboardProperty);
        set => SetValue(KeyboardProperty, value);
    }

    public bool IsPassword
    {
        get => (bool)GetValue(IsPasswordProperty);
        set => SetValue(IsPasswordProperty, value);
    }

    /// <summary>
    /// O campo interno, para quem precisa dos seus eventos (como CurrencyBehavior).
    /// </summary>
    public Entry Entry { get; } = new CustomEntry { TextColor = Colors.White, PlaceholderColor = Colors.LightGray };

    public EntryView()
    {
        // Font and colour are fixed here, and no property lets a page change them.
        var label = new Label { FontFamily = "InterSemiBold", TextColor = Colors.White };
        // source: this points every binding at the view itself, so the BindingContext inherited
        // from the page does not redirect them.
        label.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));
        // Together with the TwoWay default on EntryTextProperty, this carries each keystroke from
        // the Entry to EntryText and on to the page's binding.
        Entry.SetBinding(Entry.TextProperty, new Binding(nameof(EntryText), BindingMode.TwoWay, source: this));
        Entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(EntryPlaceholder), source: this));
        Entry.SetBinding(InputView.KeyboardProperty, new Binding(nameof(Keyboard), source: this));
        Entry.SetBinding(Entry.IsPasswordProperty, new Binding(nameof(IsPassword), source: this));

        Content = new VerticalStackLayout { Spacing = 5, Children = { label, Entry } };
    }
}
