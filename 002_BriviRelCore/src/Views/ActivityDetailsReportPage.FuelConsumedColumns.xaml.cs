/*
 * Builds the grid templates for the report's fuel columns. The header template shows a translated,
 * bold, centred title. The value-cell templates bind a label to a property of each row item. Both
 * value columns go through CreateFuelValueTemplate, so they share the font size, alignment and
 * number format.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private DataTemplate CreateEndFuelCellTemplate()
        {
            return CreateFuelValueTemplate("EndFuel");
        }

        private DataTemplate CreateFuelConsumedHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // The translation is resolved once for each created label and assigned as plain
                // text, not bound, so an existing label keeps its text.
                var translation = new TranslateResourceExtension { Text = "DetailsReport_Label_Fuel_Consumed" };
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)translation).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource lets the colour follow later replacements of the "WhiteColor"
                // resource.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateLittersOfGasCellTemplate()
        {
            return CreateFuelValueTemplate("LittersOfGas");
        }

        private DataTemplate CreateFuelValueTemplate(string path)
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
                // The path is resolved against each cell's binding context. "0.##" keeps at most
                // two decimals and drops trailing zeros, so 12.5 shows as "12.5" and 3.0 as "3".
                label.SetBinding(Label.TextProperty, path, stringFormat: "{0:0.##}");
                return label;
            });
        }

    }
}
