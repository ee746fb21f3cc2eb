/*
 * Shortens an absolute URL to its scheme and host, and passes any other value through unchanged.
 */
namespace Melnolix.SDK.Converters
{
    public class UrlToDomainConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string url && Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                return $"{uri.Scheme}://{uri.Host}";
            }
            return value; // Retorna o valor original caso não seja uma URL válida
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
