/*
 * Gives a couple goal's progress as the sum of its entries' Valor over ValorTotal, and 0.0 for
 * other values.
 */
using Melnolix.Domain.Dtos;

namespace Melnolix.SDK.Converters;

public class MetaPercentualConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value is MetasDoCasal item)
        {
            // Not capped, so entries beyond the total give more than 1.
            return item.Lancamentos.Sum(l => l.Valor) / item.ValorTotal;
        }
        return 0.0;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
