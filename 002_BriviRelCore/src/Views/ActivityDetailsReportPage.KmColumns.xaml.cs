/*
 * Builds the Xamarin.Forms templates for the report's kilometre columns: a bold, centred header
 * whose text is translated, and cell labels bound to numeric properties. Both cell templates share
 * CreateKmCellLabel, which formats values and reads its font size from the page's resources, or
 * from the application's if the page lacks the key.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private DataTemplate CreateTotalKmCellTemplate()
        {
            return new DataTemplate(() => CreateKmCellLabel("TotalKm"));
        }

        private DataTemplate CreateKmOfMechanicalHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The translated string is resolved once, when the template creates the label, and
                // assigned as plain text.
                label.Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "DetailsReport_Table_KmCO" }).ProvideValue(null);
                // A dynamic resource keeps the text colour following later changes to
                // "WhiteColor".
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateKmOfMechanicalCellTemplate()
        {
            return new DataTemplate(() => CreateKmCellLabel("KmOfMechanical"));
        }

        private Label CreateKmCellLabel(string path)
        {
            var label = new Label
            {
                FontSize = FindDoubleResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // "0.##" keeps at most two decimals: 12.345 shows "12.35", 12.0 shows "12".
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: "{0:0.##}"));
            return label;
        }

        private double FindDoubleResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // The cast throws if the resource is not a double.
                return (double)value;
            }
            // The indexer throws if the application resources also lack the key.
            return (double)Application.Current.Resources[key];
        }
    }
}
