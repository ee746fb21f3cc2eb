/*
 * Turns simple Markdown-like text into a FormattedString of white spans. Lines starting with "###
 * " become 20-point bold headings, text wrapped in ** becomes a 15-point bold line, and everything
 * else stays plain.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Text.RegularExpressions;

namespace Melnolix.Misc
{
    public static class StringHelpers
    {
        public static FormattedString GetFormattedBody(this string text)
        {
            var formattedText = new FormattedString();
            // Capturing groups make Regex.Split keep the delimiters, and the inner (\n|$) group
            // comes back as its own part too. For example, "### Tip\nText" splits into "", "###
            // Tip\n", "\n" and "Text".
            string[] parts = Regex.Split(text, @"(### .*?(\n|$)|\*\*.*?\*\*)");  // Agora, também separa por "**"

            foreach (string part in parts)
            {
                if (Regex.IsMatch(part, @"^### .*"))
                {
                    // Trim drops the captured newline before one is added back; every #, including
                    // any inside the heading text, is removed.
                    formattedText.Spans.Add(new Span
                    {
                        Text = part.Trim().Replace("#", "") + "\n",
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 20,
                        TextColor = Colors.White,
                        FontFamily = "InterBold"
                    });
                }
                else if (Regex.IsMatch(part, @"^\*\*(.*?)\*\*$"))  // Identifica e formata trechos entre "**"
                {
                    // Keeps only the text between the outer ** and always ends it with a line
                    // break, even in mid-sentence.
                    formattedText.Spans.Add(new Span
                    {
                        Text = Regex.Replace(part.Replace("##", ""), @"^\*\*(.*?)\*\*$", "$1") + "\n",  // Remove "**" e adiciona quebra de linha
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 15,
                        TextColor = Colors.White,
                        FontFamily = "InterBold"
                    });
                }


                else
                {
                    formattedText.Spans.Add(new Span
                    {
                        Text = part.Replace("#", ""),
                        TextColor = Colors.White
                    });
                }
            }

            return formattedText;
        }

    }
}
