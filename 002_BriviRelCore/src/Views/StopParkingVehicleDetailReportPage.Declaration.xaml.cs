using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Syncfusion.XlsIO;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfPicker.XForms;
using Syncfusion.DataSource;
using Plugin.FirebasePushNotification;

namespace BriviRel.Core.Views
{
    public partial class StopParkingVehicleDetailReportPage : ContentPage
    {
    }
}
