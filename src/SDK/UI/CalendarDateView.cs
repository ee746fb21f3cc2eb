/*
 * Shows one calendar day as a small circle holding its day number, filled purple when selected and
 * transparent otherwise, and passes taps on to subscribers. The constructor, Select and UnSelect
 * each replace Content with a new frame built by GetContent, so the selection state exists only as
 * whichever frame is currently shown. The view keeps no separate flag for it. Taps go from the
 * gesture recognizer through TapGestureRecognizer_Tapped to the Clicked event.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Melnolix.SDK.UI
{
    public class CalendarDateView : ContentView
    {
        /// <summary>
        /// Set once in the constructor; only its Day is displayed, so the month and year have no
        /// effect on rendering.
        /// </summary>
        public DateTime Date { get; private set; }

        public event ClickEvent Clicked;
        public delegate void ClickEvent(object sender, EventArgs e);

        readonly Color frameColor = Color.FromArgb("#6F2581");

        public CalendarDateView(DateTime dateTime, bool selected = false)
        {
            Date = dateTime;

            // The recognizer is attached to the view itself rather than to its content, so taps
            // keep working after Select or UnSelect swaps Content.
            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_Tapped;
            GestureRecognizers.Add(tap);

            if (selected)
            {
                Content = GetContent(ContentType.Frame);
            }
            else
            {
                Content = GetContent(ContentType.StackLayout);
            }
        }

        View GetContent(ContentType contentType)
        {
            switch (contentType)
            {
                case ContentType.StackLayout:
                    return GetFramedDateView(Date.Day.ToString(), Colors.Transparent, Colors.White);

                case ContentType.Frame:
                    return GetFramedDateView(Date.Day.ToString(), frameColor, Colors.White);

                default:
                    return null;
            }
        }

        /// <summary>
        /// A 28-by-28 size with CornerRadius 14 (half of 28) draws a circle, and the border uses
        /// the fill colour, so neither state shows an outline.
        /// </summary>
        Frame GetFramedDateView(string text, Color backgroundColor, Color textColor)
        {
            var label = new Label
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Text = text,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                FontFamily = "InterSemiBold",
                TextColor = textColor,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            return new Frame
            {
                CornerRadius = 14,
                HeightRequest = 28,
                WidthRequest = 28,
                BackgroundColor = backgroundColor,
                BorderColor = backgroundColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = 0,
                Padding = 0,
                Content = label,
                HasShadow = false
            };
        }

        public void UnSelect()
        {
            Content = GetContent(ContentType.StackLayout);
        }

        public void Select()
        {
            Content = GetContent(ContentType.Frame);
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The sender is forwarded unchanged, so subscribers receive the gesture recognizer
            // rather than this view.
            Clicked?.Invoke(sender, e);
        }
    }
}
