/*
 * Picks one of two views, held in True and False, by Condition. A change to any of the three
 * properties reruns Atualiza, which swaps Content. Example: with Condition still false and only
 * True set, Content is null, so nothing shows until False is given or Condition turns true.
 */
namespace Melnolix.SDK.Controls;

/// <summary>
/// Mostra a view True quando Condition é verdadeira e a view False quando não é.
/// </summary>
public class IfContent : ContentView
{
    public static readonly BindableProperty ConditionProperty = BindableProperty.Create(nameof(Condition), typeof(bool), typeof(IfContent), false, propertyChanged: Atualiza);

    public static readonly BindableProperty TrueProperty = BindableProperty.Create(nameof(True), typeof(View), typeof(IfContent), propertyChanged: Atualiza);

    public static readonly BindableProperty FalseProperty = BindableProperty.Create(nameof(False), typeof(View), typeof(IfContent), propertyChanged: Atualiza);

    public bool Condition
    {
        get => (bool)GetValue(ConditionProperty);
        set => SetValue(ConditionProperty, value);
    }

    public View True
    {
        get => (View)GetValue(TrueProperty);
        set => SetValue(TrueProperty, value);
    }

    public View False
    {
        get => (View)GetValue(FalseProperty);
        set => SetValue(FalseProperty, value);
    }

    private static void Atualiza(BindableObject bindable, object oldValue, object newValue)
    {
        var self = (IfContent)bindable;
        // Reads the current values rather than newValue, so one callback serves all three
        // properties.
        self.Content = self.Condition ? self.True : self.False;
    }
}
