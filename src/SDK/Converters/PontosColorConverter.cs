namespace Melnolix.SDK.Converters;

/// <summary>
/// Cor dos pontos de um card: verde quando ganha, vermelho quando perde, branco quando zero.
/// </summary>
public class PontosColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        var pontos = System.Convert.ToDecimal(value ?? 0M);
        if (pontos > 0)
            return Colors.LightGreen;
        return pontos < 0 ? Color.FromArgb("#FF4646") : Colors.White;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
