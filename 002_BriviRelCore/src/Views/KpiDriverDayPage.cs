using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>The day tab of the driver's KPI page: the day's safe and economical driving scores (KpiDriverDayView).</summary>
    public class KpiDriverDayPage : ContentPage
    {
        public KpiDriverDayPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Content = new KpiDriverDayView();
        }
    }
}
