/*
 * Builds the fuel columns' templates: two headers passed to the shared header-label builder with
 * resource keys, a cell showing the row's UseFuel value, and a helper that resolves a translation
 * key from code.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    public partial class TransportBusinessPage : ContentPage
    {

        private DataTemplate CreateFuelConsumeHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ReportBusiness_Header_FuelConsume"));
        }

        private DataTemplate CreateUseFuelCellTemplate()
        {
            // The factory runs once per template instantiation, so each cell gets its own Label.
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
                // The "0.##" format keeps up to two decimals and drops trailing zeros, so 12.5
                // shows "12.5" and 3.456 shows "3.46".
                label.SetBinding(Label.TextProperty, new Binding("UseFuel", stringFormat: "{0:0.##}"));
                return label;
            });
        }

        private DataTemplate CreateQuotaFuelHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ReportBusiness_Header_QuotaFuel"));
        }

        private static string Translate(string key)
        {
            // ProvideValue is called with a null service provider, outside any XAML context.
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }

    }
}
