/*
 * Builds the data templates for a report table's columns: header templates that pass a resource
 * key to CreateHeaderLabel, and a centered cell template that shows each row's Norms value.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private static DataTemplate CreateQuotaFuelConsumeHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("DetailsReport_Table_QuotaFuelConsume"));
        }

        private static DataTemplate CreateNormsCellTemplate()
        {
            // The factory runs for each cell created, so every cell gets its own Label.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)Application.Current.Resources["FontSize10"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // "0.##" keeps at most two decimals and drops trailing zeros: 3.456 shows "3.46",
                // 7.0 shows "7".
                label.SetBinding(Label.TextProperty, new Binding("Norms", stringFormat: "{0:0.##}"));
                return label;
            });
        }

        private static DataTemplate CreateStartAddressHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("DetailsReport_Table_StartAddress"));
        }

    }
}
