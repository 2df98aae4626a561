/*
 * Builds DataTemplates for the engine-on-stop columns of a report table. Header templates pass a
 * resource key to CreateHeaderLabel. The cell template makes a centred label bound to
 * SumMinuteOfMachineOnStop, with its font size looked up through FindStaticResource.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesTotalReportPage : ContentPage
    {
        private DataTemplate CreateMinuteOfMachineOnStopHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("FuelsSummariesReport_Table_MinuteOfMachineOnStop"));
        }

        private DataTemplate CreateMinuteOfMachineOnStopCellTemplate()
        {
            // The factory runs once per realized cell, so each row gets its own Label instance.
            return new DataTemplate(() =>
            {
                // The cast expects "FontSize10" to hold a double; any other type throws
                // InvalidCastException.
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path resolves against each row's BindingContext.
                label.SetBinding(Label.TextProperty, "SumMinuteOfMachineOnStop");
                return label;
            });
        }

        private DataTemplate CreateQuotaRegulationsHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("FuelsSummariesReport_Table_QuotaRegulations"));
        }

        private object FindStaticResource(string key)
        {
            // Page resources take precedence, so a page-level entry overrides the application-wide
            // one with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
