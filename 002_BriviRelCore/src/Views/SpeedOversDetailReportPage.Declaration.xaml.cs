using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	public partial class SpeedOversDetailReportPage : ContentPage
	{
	}
}
