using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Syncfusion.XlsIO;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfPicker.XForms;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Plugin.FirebasePushNotification;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StopParkingVehicleDetailReportPage : ContentPage
    {
    }
}
