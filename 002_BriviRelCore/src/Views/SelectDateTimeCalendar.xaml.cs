/*
 * Popup page hosting a Syncfusion calendar whose month view marks the chosen date with a circle in
 * today's selection color and white text.
 */
using Rg.Plugins.Popup.Pages;

namespace BriviRel.Core.Views
{
    public partial class SelectDateTimeCalendar : PopupPage
    {
        public SelectDateTimeCalendar()
        {
            // Must run first, since it creates the calendar element that the following lines
            // configure.
            InitializeComponent();
            calendar.MonthViewSettings.SelectionShape = Syncfusion.SfCalendar.XForms.SelectionShape.Circle;
            calendar.MonthViewSettings.DateSelectionColor = calendar.MonthViewSettings.TodaySelectionBackgroundColor;
            calendar.MonthViewSettings.SelectedDayTextColor = Xamarin.Forms.Color.White;
        }
    }
}
