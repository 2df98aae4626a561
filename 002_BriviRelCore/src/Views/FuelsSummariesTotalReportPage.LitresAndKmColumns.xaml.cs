/*
 * Builds in code the header and cell templates for a report table's litres-consumed and
 * GPS-kilometre columns. Both header templates share one label factory that resolves a translation
 * key, while the cell template binds each row's litres sum.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesTotalReportPage : ContentPage
    {
        private static DataTemplate CreateLitsConsumableHeaderTemplate()
        {
            // The factory runs each time the template is used, so every header gets its own new
            // label.
            return new DataTemplate(() => CreateHeaderLabel("FuelsSummariesReport_Table_LitsConsumable"));
        }

        private static DataTemplate CreateSumLiterConsumableTemplate()
        {
            return new DataTemplate(() =>
            {
                // The "FontSize10" application resource must exist and hold a double, or this cast
                // fails.
                var label = new Label
                {
                    FontSize = (double)Application.Current.Resources["FontSize10"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    XAlign = TextAlignment.Center,
                    YAlign = TextAlignment.Center
                };
                // "0.##" drops trailing zeros and keeps at most two decimals, so 12 shows "12" and
                // 3.456 shows "3.46".
                label.SetBinding(Label.TextProperty, "SumLiterConsumable", stringFormat: "{0:0.##}");
                return label;
            });
        }

        private static DataTemplate CreateTotalKmGpsHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("FuelsSummariesReport_Table_TotalKmGps"));
        }

        private static Label CreateHeaderLabel(string resourceKey)
        {
            var label = new Label()
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = (string)((IMarkupExtension)new TranslateResourceExtension
                {
                    Text = resourceKey
                }).ProvideValue(null),
                VerticalOptions = LayoutOptions.FillAndExpand,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };
            // A dynamic resource lets the text colour follow later changes to "WhiteColor".
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }
    }
}
