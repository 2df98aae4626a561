/*
 * Builds the DataTemplates for the start-fuel and end-fuel columns of the activity details report
 * table; header templates pass a text key to the page's CreateHeaderLabel, and the start-fuel cell
 * is a centered label bound to each row's StartFuel value.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage
    {
        private DataTemplate CreateStartFuelHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("DetailsReport_Table_StartFuel"));
        }

        private DataTemplate CreateStartFuelCellTemplate()
        {
            // The factory runs once per created cell, so every row gets its own Label instance.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // "0.##" drops trailing zeros and shows at most two decimals, so 42 renders as
                // "42" and 3.5 as "3.5".
                label.SetBinding(Label.TextProperty, new Binding("StartFuel", stringFormat: "{0:0.##}"));
                return label;
            });
        }

        private DataTemplate CreateEndFuelHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("DetailsReport_Table_EndFuel"));
        }

    }
}
