/*
 * Shows a decimal as pt-BR currency with its symbol, and reads typed text back as a decimal from
 * its digits, treating the last two as cents.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Melnolix.SDK.Converters;
public class CurrencyConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        NumberFormatInfo _numberFormat = new CultureInfo("pt-BR").NumberFormat;
        // The value's text is parsed in the current culture, and a null value throws.
        return decimal.Parse(value.ToString())
            .ToString("C", _numberFormat);

    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        var newValue = Regex.Replace(value.ToString(), @"\D", "");
        if (newValue.Length <= 0)
        {
            return 0m;
        }
        if (!long.TryParse(newValue, out long result))
        {
            return 0m;
        }
        if (result <= 0)
        {
            return 0m;
        }
        // "R$ 12,34" keeps 1234 and returns 12.34; empty, overflowing or zero input gives 0.
        return (decimal)result / 100;
    }
}
