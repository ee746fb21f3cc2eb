/*
 * Colors a Vacilo card: the lighter purple only for a resolved, unexpired item, and the darker
 * purple for expired or unresolved items and for non-Vacilo values.
 */
using Melnolix.Domain.Dtos;

namespace Melnolix.SDK.Converters;

public class ResolvidoToColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // This early path returns the hex string, not a Color.
        if (value is not Vacilo item) { return "#56166E"; }


        string emAndamento = "#56166E";
        string resolvido = "#7D20A0";

        if (item.IsExpired)
            return emAndamento;
        return item.Resolvido ? Color.FromArgb(resolvido) : Color.FromArgb(emAndamento);


    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
