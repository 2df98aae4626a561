using BriviRel.Entities;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChartFuelReportPage : ContentPage
	{
		public ChartFuelReportPage()
		{
			// Creates the controls declared in XAML; use none of them before this call.
			InitializeComponent();
		}
	}
}
