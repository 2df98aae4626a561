/*
 * Builds the start and end address columns of a report table from Xamarin.Forms labels. The end
 * column gets a bold, centered header with translated text. Both columns' cells come from one
 * helper that binds a small centered label to an address property.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private object CreateStartAddressCell()
        {
            return CreateAddressCell("StartAddress");
        }

        private object CreateEndAddressHeader()
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.Text = new TranslateResourceExtension { Text = "DetailsReport_Table_EndAddress" }.ProvideValue(null);
            // A dynamic resource keeps the header tied to "WhiteColor", so replacing that resource
            // later recolors the header.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        private object CreateEndAddressCell()
        {
            return CreateAddressCell("EndAddress");
        }

        private Label CreateAddressCell(string path)
        {
            // The "FontSize10" resource must be a boxed double, or the unboxing cast throws.
            var label = new Label
            {
                FontSize = (double)FindStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path resolves against the label's BindingContext, so "EndAddress" reads that
            // property of whatever row object the cell receives.
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

    }
}
