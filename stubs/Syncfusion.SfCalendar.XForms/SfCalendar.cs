// Stand-in for Syncfusion.SfCalendar.XForms (not served by any registry here): SfCalendar, a view that
// holds the selected date (two-way), the month to show and its settings. A change of SelectedDate
// raises SelectionChanged and runs SelectionChangedCommand; a tap raises Touch. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    /// <summary>
    /// Only single selection exists in this stub. The library's enum also has modes for several
    /// dates and for date ranges. OnSelectedDateChanged here reports at most one added and one
    /// removed date.
    /// </summary>
    public enum SelectionMode
    {
        SingleSelection
    }

    /// <summary>
    /// The library also has a year view; this stub has only the month view, and nothing here
    /// changes it.
    /// </summary>
    public enum ViewMode
    {
        MonthView
    }

    public enum SelectionShape
    {
        Circle
    }

    public class SfCalendar : View
    {
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null, BindingMode.TwoWay,
                propertyChanged: OnSelectedDateChanged);

        public static readonly BindableProperty MoveToDateProperty =
            BindableProperty.Create(nameof(MoveToDate), typeof(DateTime), typeof(SfCalendar), DateTime.Today);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfCalendar), SelectionMode.SingleSelection);

        public static readonly BindableProperty ViewModeProperty =
            BindableProperty.Create(nameof(ViewMode), typeof(ViewMode), typeof(SfCalendar), ViewMode.MonthView);

        public static readonly BindableProperty EnableDatesInPastProperty =
            BindableProperty.Create(nameof(EnableDatesInPast), typeof(bool), typeof(SfCalendar), true);

        public static readonly BindableProperty EnableSwipingProperty =
            BindableProperty.Create(nameof(EnableSwiping), typeof(bool), typeof(SfCalendar), true);

        public static readonly BindableProperty HeaderHeightProperty =
            BindableProperty.Create(nameof(HeaderHeight), typeof(double), typeof(SfCalendar), 40d);

        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SfCalendar), null);

        public static readonly BindableProperty MonthViewSettingsProperty =
            BindableProperty.Create(nameof(MonthViewSettings), typeof(MonthViewSettings), typeof(SfCalendar), null,
                propertyChanged: OnMonthViewSettingsChanged,
                defaultValueCreator: bindable => CreateSettings((SfCalendar)bindable));

        public SfCalendar()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => Touch?.Invoke(this, new TouchEventArgs());
            GestureRecognizers.Add(tap);
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<TouchEventArgs> Touch;

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public DateTime MoveToDate
        {
            get { return (DateTime)GetValue(MoveToDateProperty); }
            set { SetValue(MoveToDateProperty, value); }
        }

        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public ViewMode ViewMode
        {
            get { return (ViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        public bool EnableDatesInPast
        {
            get { return (bool)GetValue(EnableDatesInPastProperty); }
            set { SetValue(EnableDatesInPastProperty, value); }
        }

        public bool EnableSwiping
        {
            get { return (bool)GetValue(EnableSwipingProperty); }
            set { SetValue(EnableSwipingProperty, value); }
        }

        public double HeaderHeight
        {
            get { return (double)GetValue(HeaderHeightProperty); }
            set { SetValue(HeaderHeightProperty, value); }
        }

        public ICommand SelectionChangedCommand
        {
            get { return (ICommand)GetValue(SelectionChangedCommandProperty); }
            set { SetValue(SelectionChangedCommandProperty, value); }
        }

        public MonthViewSettings MonthViewSettings
        {
            get { return (MonthViewSettings)GetValue(MonthViewSettingsProperty); }
            set { SetValue(MonthViewSettingsProperty, value); }
        }

        private static MonthViewSettings CreateSettings(SfCalendar calendar)
        {
            return new MonthViewSettings { Parent = calendar };
        }

        private static void OnMonthViewSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is MonthViewSettings settings)
            {
                settings.Parent = (SfCalendar)bindable;
            }
        }

        // A single selection replaces the old date: the new one is added, the old one removed.
        private static void OnSelectedDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var calendar = (SfCalendar)bindable;
            var added = new List<DateTime>();
            var removed = new List<DateTime>();
            if (newValue is DateTime newDate)
            {
                added.Add(newDate);
            }
            if (oldValue is DateTime oldDate)
            {
                removed.Add(oldDate);
            }
            var args = new SelectionChangedEventArgs(added, removed);
            calendar.SelectionChanged?.Invoke(calendar, args);
            var command = calendar.SelectionChangedCommand;
            if (command != null && command.CanExecute(args))
            {
                command.Execute(args);
            }
        }
    }

    // An Element, so its colours can come from DynamicResource; its parent is the calendar.
    public class MonthViewSettings : Element
    {
        public static readonly BindableProperty TodayTextColorProperty =
            BindableProperty.Create(nameof(TodayTextColor), typeof(Color), typeof(MonthViewSettings), Color.Default);

        public static readonly BindableProperty TodaySelectionBackgroundColorProperty =
            BindableProperty.Create(nameof(TodaySelectionBackgroundColor), typeof(Color), typeof(MonthViewSettings), Color.Default);

        public static readonly BindableProperty DateSelectionColorProperty =
            BindableProperty.Create(nameof(DateSelectionColor), typeof(Color), typeof(MonthViewSettings), Color.Default);

        public static readonly BindableProperty SelectedDayTextColorProperty =
            BindableProperty.Create(nameof(SelectedDayTextColor), typeof(Color), typeof(MonthViewSettings), Color.Default);

        public static readonly BindableProperty SelectionShapeProperty =
            BindableProperty.Create(nameof(SelectionShape), typeof(SelectionShape), typeof(MonthViewSettings), SelectionShape.Circle);

        public Color TodayTextColor
        {
            get { return (Color)GetValue(TodayTextColorProperty); }
            set { SetValue(TodayTextColorProperty, value); }
        }

        public Color TodaySelectionBackgroundColor
        {
            get { return (Color)GetValue(TodaySelectionBackgroundColorProperty); }
            set { SetValue(TodaySelectionBackgroundColorProperty, value); }
        }

        public Color DateSelectionColor
        {
            get { return (Color)GetValue(DateSelectionColorProperty); }
            set { SetValue(DateSelectionColorProperty, value); }
        }

        public Color SelectedDayTextColor
        {
            get { return (Color)GetValue(SelectedDayTextColorProperty); }
            set { SetValue(SelectedDayTextColorProperty, value); }
        }

        public SelectionShape SelectionShape
        {
            get { return (SelectionShape)GetValue(SelectionShapeProperty); }
            set { SetValue(SelectionShapeProperty, value); }
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IList<DateTime> dateAdded, IList<DateTime> dateRemoved)
        {
            DateAdded = dateAdded;
            DateRemoved = dateRemoved;
        }

        public IList<DateTime> DateAdded { get; }

        public IList<DateTime> DateRemoved { get; }
    }

    public class TouchEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
