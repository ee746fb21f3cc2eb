namespace Melnolix.SDK.Converters;

/// <summary>
/// Texto dos pontos de um card, com sinal: 20 vira "+20 pts" e -150 vira "-150 pts".
/// </summary>
public class PontosTextConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return System.Convert.ToDecimal(value ?? 0M).ToString("+0;-0;0") + " pts";
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
