/*
 * Renders double-asterisk segments of a Label's text in bold. While attached, the behavior watches
 * the label's Text and rebuilds FormattedText on each change, splitting on asterisk pairs and
 * giving matched pieces a bold Inter span.
 */
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Melnolix.SDK.Behavior
{
    public class BoldTextBehavior : Behavior<Label>
    {
        protected override void OnAttachedTo(Label bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.PropertyChanged += OnLabelPropertyChanged;
        }

        protected override void OnDetachingFrom(Label bindable)
        {
            base.OnDetachingFrom(bindable);
            // Unsubscribing here stops the label from calling into this behavior after it is
            // removed.
            bindable.PropertyChanged -= OnLabelPropertyChanged;
        }

        private void OnLabelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Label.Text))
            {
                var label = (Label)sender;
                // Null or empty text leaves the previous FormattedText in place.
                if (!string.IsNullOrEmpty(label.Text))
                {
                    label.FormattedText = CreateFormattedText(label.Text);
                }
            }
        }

        private FormattedString CreateFormattedText(string text)
        {
            var formattedString = new FormattedString();
            // The capturing group keeps the delimited pieces in the result, and the lazy match
            // pairs the nearest asterisks: "a **b** c" splits into "a ", "**b**", " c".
            var splitText = Regex.Split(text, @"(\*\*.*?\*\*)");

            foreach (var part in splitText)
            {
                if (Regex.IsMatch(part, @"^\*\*(.*?)\*\*$"))
                {
                    var span = new Span
                    {
                        Text = Regex.Replace(part, @"^\*\*(.*?)\*\*$", "$1"),
                        FontAttributes = FontAttributes.Bold,
                        FontFamily = "Inter"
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
    }
}
