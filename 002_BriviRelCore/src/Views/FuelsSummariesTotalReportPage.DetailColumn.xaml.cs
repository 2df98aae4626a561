/*
 * Builds the header and cell templates for the report's detail column in code. Both show the same
 * translated "Detail" caption and take their colours from dynamic resources. Each cell is also
 * tappable, firing a command that lives on the page's binding context.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesTotalReportPage : ContentPage
    {

        private DataTemplate CreateDetailHeaderTemplate()
        {
            // The factory runs once for every header the template produces, so each header gets
            // its own Label.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = Translate("ActivitySummariesReport_Label_Detail")
                };
                // A dynamic resource keeps the colour in step if the "WhiteColor" entry is
                // replaced later.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;
                return label;
            });
        }

        private DataTemplate CreateDetailCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Spacing = 1
                };

                var tapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // Because the binding source is the page, the path resolves against the page's
                // BindingContext rather than the row item, so every row fires the same view-model
                // command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DetailRedirectVehicleCommand", source: this));
                layout.GestureRecognizers.Add(tapGesture);

                // The font size is read when the cell is built, and the resource must hold a
                // double or the cast throws.
                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize12"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = Translate("ActivitySummariesReport_Label_Detail")
                };
                label.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                label.VerticalOptions = LayoutOptions.CenterAndExpand;
                layout.Children.Add(label);

                return layout;
            });
        }

        private static string Translate(string key)
        {
            // The markup extension is called directly with a null service provider instead of
            // through XAML.
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }

        private object FindResource(string key)
        {
            // Page resources take priority; if the key is missing here and in the application's
            // dictionary, that indexer throws.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
