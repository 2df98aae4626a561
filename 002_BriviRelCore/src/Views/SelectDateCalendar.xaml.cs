/*
 * Popup page that shows a Syncfusion calendar and restyles its month view after the XAML loads, so
 * selected days show white text inside a circle.
 */
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectDateCalendar : PopupPage
    {
        public SelectDateCalendar()
        {
            InitializeComponent();

            // This must follow InitializeComponent, which is what assigns the calendar field from
            // the XAML.
            calendar.MonthViewSettings.SelectionShape = Syncfusion.SfCalendar.XForms.SelectionShape.Circle;
            // Selected days reuse the color already set for a selected today.
            calendar.MonthViewSettings.DateSelectionColor = calendar.MonthViewSettings.TodaySelectionBackgroundColor;
            calendar.MonthViewSettings.SelectedDayTextColor = Color.White;
        }
    }
}
