/*
 * Configures a driver-safety KPI tab: after the XAML is loaded it assigns the rank list's item
 * template and shrinks the chart's primary-axis labels on iOS, while the numeric-axis label
 * handler swaps numbers for rank descriptions.
 */
using System;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Utilities.Extensions;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KpiDriverDaySafeTab : ContentView
    {
        public KpiDriverDaySafeTab()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the evaluations and chart fields.
            BindableLayout.SetItemTemplate(evaluations, CreateRankItemTemplate());
            if (Device.RuntimePlatform == "iOS")
            {
                chart.PrimaryAxis.LabelStyle.FontSize = 5f;
            }
        }
        void NumericalAxis_LabelCreated(object sender,  ChartAxisLabelEventArgs e)
        {
            // Int32.Parse throws if a label is not plain integer text.
            int iLableNumber = Int32.Parse(e.LabelContent);
            // Lower numbers mean better ranks, e.g. 4 shows Bad's description; any value outside
            // 1–5, including 0 or 6, shows Excellent's.
            if (iLableNumber == 5)
                e.LabelContent = KpiRank.Outside.ToDescription();
            else if (iLableNumber == 4)
                e.LabelContent = KpiRank.Bad.ToDescription();
            else if (iLableNumber == 3)
                e.LabelContent = KpiRank.Neutral.ToDescription();
            else if (iLableNumber == 2)
                e.LabelContent = KpiRank.Good.ToDescription();
            else if (iLableNumber == 1)
                e.LabelContent = KpiRank.VeryGood.ToDescription();
            else
                e.LabelContent = KpiRank.Excellent.ToDescription();
        }
    }
}
