/*
 * Shows a chart whose numerical axis labels are rank descriptions instead of numbers: axis values
 * 5 to 1 become ranks A, B, C, D and F.
 */
using Syncfusion.SfChart.XForms;
using BriviRel.Core.Models;
using BriviRel.Utilities.Extensions;

namespace BriviRel.Core.Views
{
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[Xamarin.Forms.Xaml.XamlFilePath("Views\\KpiDriver\\KpiDriverDay\\KpiDriverDaySaveTab.xaml")]
	public partial class KpiDriverDaySaveTab : Xamarin.Forms.ContentView
	{
		public KpiDriverDaySaveTab()
		{
			InitializeComponent();
            // This runs after InitializeComponent because the chart field only exists once the
            // XAML has loaded; only iOS gets the smaller font.
            if (Xamarin.Forms.Device.RuntimePlatform=="iOS")
			{
				chart.PrimaryAxis.LabelStyle.FontSize = 5;
            }
		}

        private void NumericalAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
			// int.Parse throws on a label that is not a whole number, such as "2.5".
			var interval = int.Parse(e.LabelContent);
			if (interval == 5)
				e.LabelContent = Entities.Enums.KpiRank.A.ToDescription();
			else if (interval == 4)
                e.LabelContent = Entities.Enums.KpiRank.B.ToDescription();
			else if (interval == 3)
                e.LabelContent = Entities.Enums.KpiRank.C.ToDescription();
			else if (interval == 2)
                e.LabelContent = Entities.Enums.KpiRank.D.ToDescription();
			else if (interval == 1)
                e.LabelContent = Entities.Enums.KpiRank.F.ToDescription();
			else
                e.LabelContent = Entities.Enums.KpiRank.NaN.ToDescription();

		}
    }
}
