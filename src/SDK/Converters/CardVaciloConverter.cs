/*
 * Picks a card color from a boolean-like value: true gives the lighter purple and false the darker
 * one.
 */
using Melnolix.Domain.Dtos;

namespace Melnolix.SDK.Converters;
public class CardVaciloConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        string emAndamento = "#56166E";
        string resolvido = "#7D20A0";

        // Null returns the darker color as a hex string, not as a Color.
        if (value == null)
            return emAndamento;

        // The value's text is parsed, so "True" or "false" work and any other text throws
        // FormatException.
        return bool.Parse(value.ToString()) ? Color.FromArgb(resolvido) : Color.FromArgb(emAndamento);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
