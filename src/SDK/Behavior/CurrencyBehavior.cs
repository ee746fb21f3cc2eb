/*
 * Formats an EntryView's inner Entry as a pt-BR amount while the user types. Each text change is
 * reduced to its digits, scaled to reais or cents, rendered as currency and written back without
 * the currency symbol.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Melnolix.SDK.Controls;
using Melnolix.SDK.Controls.PinView.Helpers;
namespace Melnolix.SDK.Behavior;
public class CurrencyBehavior : Behavior<EntryView>
{
    /// <summary>
    /// Shared by every instance; fixes symbol, separators and grouping whatever the device culture.
    /// </summary>
    private static readonly CultureInfo _culture = new CultureInfo("pt-BR");
    protected override void OnAttachedTo(EntryView bindable)
    {

        bindable.Entry.TextChanged += OnTextChanged;

        base.OnAttachedTo(bindable);
    }
    protected override void OnDetachingFrom(EntryView bindable)
    {
        bindable.Entry.TextChanged -= OnTextChanged;

        base.OnDetachingFrom(bindable);
    }

    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            if (sender is Entry entry)
            {
                string onlyNumbers = Regex.Replace(e.NewTextValue, @"[^\d]", string.Empty);

                // Text with no digits, or more digits than a long can hold, is left as typed.
                if (onlyNumbers.Length > 0 && long.TryParse(onlyNumbers, out long numericValue))
                {
                    decimal decimalValue = numericValue;
                    // Up to two digits typed without a separator are whole reais: "5" shows "5,00";
                    // from three digits, or once the text holds the separator, they are cents:
                    // "123" shows "1,23", and a backspace on "5,00" leaves "0,50".
                    if (onlyNumbers.Length > 2 || e.NewTextValue.Contains(_culture.NumberFormat.CurrencyDecimalSeparator))
                    {
                        decimalValue = decimalValue / 100;
                    }
                    string newValue = decimalValue.ToString("C", _culture);
                    string currencySymbol = _culture.NumberFormat.CurrencySymbol;
                    // The pt-BR format puts the symbol first, so it is cut and the rest trimmed:
                    // 1234.56 ends as "1.234,56".
                    if (newValue.StartsWith(currencySymbol))
                    {
                        newValue = newValue.Substring(currencySymbol.Length).Trim();
                    }

                    // The handler is removed while Text is written so the write does not re-enter
                    // this method and reformat its own output.
                    entry.TextChanged -= OnTextChanged;
                    entry.Text = newValue;
                    entry.TextChanged += OnTextChanged;
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }
}
