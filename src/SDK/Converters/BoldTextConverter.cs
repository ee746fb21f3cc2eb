/*
 * Converts a string into a FormattedString for binding, with each double-asterisk pair shown as a
 * bold InterBold span and the rest as plain spans. ConvertBack always yields null.
 */
using System.Text.RegularExpressions;

namespace Melnolix.SDK.Converters
{
    public class BoldTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any non-string value, null included, gives null rather than an empty
            // FormattedString.
            if (value == null || !(value is string text))
                return null;

            var formattedString = new FormattedString();
            // Split keeps the captured bold pieces, so text with no pair becomes a single plain
            // span holding the whole string.
            var splitText = Regex.Split(text, @"(\*\*.*?\*\*)");

            foreach (var part in splitText)
            {
                if (Regex.IsMatch(part, @"^\*\*(.*?)\*\*$"))
                {
                    var span = new Span
                    {
                        Text = Regex.Replace(part, @"^\*\*(.*?)\*\*$", "$1"),
                        FontAttributes = FontAttributes.Bold,
                        FontFamily = "InterBold"
                    };
                    formattedString.Spans.Add(span);
                }
                else
                {
                    formattedString.Spans.Add(new Span { Text = part });
                }
            }

            return formattedString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
