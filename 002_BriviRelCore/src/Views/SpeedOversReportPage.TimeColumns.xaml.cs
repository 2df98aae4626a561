/*
 * Supplies DataTemplates for the speed-overs report table: the Time header, the total-time cell
 * and the Distance header. Each template wraps a factory, so every header or cell it realizes gets
 * its own new Label. The cell label takes its font size from the FontSize10 resource and binds to
 * its row item.
 */
using BriviRel.Utilities;
using BriviRel.Core.Helpers;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using BriviRel.Core.Controls;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SpeedOversReportPage : ContentPage
    {

        private DataTemplate CreateTimeHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("SpeedOversReport_Table_Time"));
        }

        private DataTemplate CreateTotalTimeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path resolves against each row's BindingContext, so the row item must expose
                // SpeedOverTotalTime or the label stays empty.
                label.SetBinding(Label.TextProperty, "SpeedOverTotalTime");
                return label;
            });
        }

        private DataTemplate CreateDistanceHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("SpeedOversReport_Table_Distance"));
        }

    }
}
