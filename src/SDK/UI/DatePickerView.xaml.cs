/*
 * Shows one month as a grid of day views under a weekday header, keeps one selected date, and
 * reports it through two events. The constructor and the month buttons set SelectedDate and then
 * call InitializeLayout, which refreshes the text labels and rebuilds the grid. GetMonthGrid
 * stores the day view matching SelectedDate in selectedDateView, which the click handler then
 * unselects before highlighting the tapped day. OnContinue raises both events with the current
 * date.
 */
using System.Globalization;

namespace Melnolix.SDK.UI;

public partial class DatePickerView : ContentView
{
    private const string WEEKDAYS_LABEL = "DOM;SEG;TER;QUA;QUI;SEX;SAB";
    private CalendarDateView selectedDateView;
    readonly CultureInfo currentCulture = CultureInfo.CurrentCulture;

    public delegate void DateSelectedEvent(DateTime selectedDate);
    public event DateSelectedEvent OnDateSelected;
    public event EventHandler<DateTime> OnDateChanged;
    public DateTime SelectedDate { get; private set; }

    public DatePickerView(DateTime date)
	{
        InitializeComponent();

        SelectedDate = date;
        InitializeLayout(SelectedDate);

        OnDateChanged?.Invoke(this, this.SelectedDate);
	}

    private void InitializeLayout(DateTime dateTime)
    {
        this.SetDateLabels(dateTime);
        this.DrawCalendar(dateTime);
    }

    private void SetDateLabels(DateTime date)
    {
        YearLabel.Text = date.Year.ToString();
        // The month name is lowercased first so that ToTitleCase, which leaves all-caps words
        // alone, always yields one capital followed by lowercase.
        MonthLabel.Text = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(date.ToString("MMMM").ToLower());

        var textDate = date.ToString("ddd, dd 'de' MMM");
        // The abbreviated day name may come out lowercase in the current culture, so only its
        // first character is raised.
        textDate = char.ToUpper(textDate[0]) + textDate.Substring(1);

        DateLabel.Text = textDate;
    }

    private void DrawCalendar(DateTime dateTime)
    {
        // Clearing removes the header labels too, so they are added back before the days.
        CalendarGrid.Children.Clear();
        this.InitializeWeekDays_Labels();
        this.GetMonthGrid(dateTime);
    }

    private void InitializeWeekDays_Labels()
    {
        var columnCount = 0;
        foreach (var day in WEEKDAYS_LABEL.Split(';'))
        {
            var weekDayLabel = new Label
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Text = day.ToString(),
                FontFamily = "InterBold",
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                TextColor = Colors.White
            };

            CalendarGrid.Add(weekDayLabel, columnCount, 0);
            columnCount++;
        }
    }

    private void GetMonthGrid(DateTime calendarDate)
    {
        var columnCount = 0;
        var rowCount = 0;

        // Starts from the 1st and walks day by day until the month number changes, so it adds one
        // view per day of the month.
        var date = new DateTime(calendarDate.Year, calendarDate.Month, 1);

        var firstDateWeekNumberOfYear = this.GetWeekOfYear(date);
        var month = date.Month;

        while (date.Month == month)
        {
            // DayOfWeek counts Sunday as 0, matching the header's first column.
            columnCount = (int)date.DayOfWeek;
            rowCount = this.GetWeekOfYear(date);

            var selected = date.Date == this.SelectedDate.Date;

            var calendarDateView = new CalendarDateView(date, selected);
            calendarDateView.Clicked += this.CalendarDateView_Clicked;

            // Row 0 holds the header, so the 1st always lands in row 1. For example, if the 1st is
            // week 10, a day in week 12 goes to row 3.
            CalendarGrid.Add(calendarDateView, columnCount, rowCount - firstDateWeekNumberOfYear + 1);

            if (selected)
            {
                // SelectedDate always lies in the drawn month, so this runs once per redraw and
                // leaves selectedDateView set for the click handler.
                this.selectedDateView = calendarDateView;
            }

            date = date.AddDays(1);
        }
    }

    /// <summary>
    /// Weeks start on Sunday, as the header and the columns do, and the week of 1 January is the
    /// first, whatever the culture, so a month's weeks are numbered one after another.
    /// </summary>
    private int GetWeekOfYear(DateTime date)
    {
        return currentCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
    }

    private void CalendarDateView_Clicked(object? sender, EventArgs e)
    {
        try
        {
            HapticFeedback.Perform();
            // The previous highlight is cleared before the reference moves to the tapped view.
            this.selectedDateView.UnSelect();

            var calendarDateView = (CalendarDateView)sender;
            this.selectedDateView = calendarDateView;
            this.selectedDateView.Select();

            // Tapping only updates the labels and SelectedDate; listeners hear of the choice when
            // OnContinue raises the events.
            this.SetDateLabels(calendarDateView.Date);
            this.SelectedDate = calendarDateView.Date;

        }
        catch (Exception ex)
        {
            Sentry.SentrySdk.CaptureException(ex);
        }
    }

    private void PreviousMonth(object? s, EventArgs e)
    {
        try
        {
            HapticFeedback.Perform();

            // AddMonths clamps the day to the target month's length, so 31 March becomes 28 or 29
            // February, and that day is then highlighted.
            this.SelectedDate = this.SelectedDate.AddMonths(-1);
            this.InitializeLayout(this.SelectedDate);
            OnDateChanged?.Invoke(this, this.SelectedDate);
        }
        catch (Exception ex)
        {
            Sentry.SentrySdk.CaptureException(ex);
        }
    }

    private void NextMonth(object? s, EventArgs e)
    {
        try
        {
            HapticFeedback.Perform();

            this.SelectedDate = this.SelectedDate.AddMonths(1);
            this.InitializeLayout(this.SelectedDate);
            OnDateChanged?.Invoke(this, this.SelectedDate);
        }
        catch (Exception ex)
        {
            Sentry.SentrySdk.CaptureException(ex);
        }
    }

    private async void OnContinue(object? sender, EventArgs e)
    {
        try
        {
            // Both events carry the same date: OnDateChanged as EventHandler arguments,
            // OnDateSelected through the custom delegate.
            OnDateChanged?.Invoke(this, this.SelectedDate);
            OnDateSelected?.Invoke(this.SelectedDate);
        }
        catch (Exception ex)
        {
            Sentry.SentrySdk.CaptureException(ex);
        }
    }
}
