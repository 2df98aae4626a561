/*
 * Popup page that hosts a calendar and styles its month view so selected dates show as circles in
 * the today-highlight color with white text.
 */
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectDateTimeCalendarPopup : Rg.Plugins.Popup.Pages.PopupPage
	{
		public SelectDateTimeCalendarPopup()
		{
			InitializeComponent();
			// The calendar field is set by InitializeComponent, so these settings must come after
			// it.
			this.calendar.MonthViewSettings.SelectionShape = SelectionShape.Circle;
			this.calendar.MonthViewSettings.DateSelectionColor = this.calendar.MonthViewSettings.TodaySelectionBackgroundColor;
			this.calendar.MonthViewSettings.SelectedDayTextColor = Color.White;
		}        
	}
}
