/*
 * Maps an int percentage to a 0–1 fraction, capped at 1, and scales a fraction back to a
 * percentage.
 */
namespace Melnolix.SDK.Converters
{
    public class PercentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int intValue)
            {
                var percentValue = intValue / 100.0;
                // 45 gives 0.45 and 150 gives 1; the capped branch returns int 1, the other a
                // double, and non-int input gives 0.0.
                return percentValue > 1 ? 1 : percentValue;
            }
            return 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is double doubleValue)
            {
                // Scales a fraction back to a percentage, capped at 100.
                var percentValue = (doubleValue * 100.0);
                return percentValue > 100 ? 100 : percentValue;
            }
            return 0.0;
        }
    }
}
