/*
 * Builds the address columns of the signal loss report. One template gives a bold header label,
 * and two give cell labels bound to the start and end addresses of each row item. Header text
 * comes from a translation key.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SignalLossReportPage : ContentPage
    {
        /// <summary>
        /// Each read of this property builds a new DataTemplate, and its factory runs once per
        /// cell.
        /// </summary>
        private DataTemplate StartAddressCellTemplate => new DataTemplate(() => CreateAddressCell("StartAddress"));

        private DataTemplate EndAddressHeaderTemplate => new DataTemplate(() =>
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                Text = Translate("ReportSignalLoss_Title_EndAddress")
            };
            // A dynamic resource lets the text color follow "WhiteColor" if that resource is
            // replaced at runtime.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        });

        private DataTemplate EndAddressCellTemplate => new DataTemplate(() => CreateAddressCell("EndAddress"));

        private Label CreateAddressCell(string bindingPath)
        {
            var label = new Label
            {
                FontSize = (double)FindStaticResource("FontSize10"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is resolved against each cell's binding context, so row items must expose a
            // property with this name.
            label.SetBinding(Label.TextProperty, bindingPath);
            return label;
        }

        private static string Translate(string key)
        {
            var extension = new TranslateResourceExtension { Text = key };
            // ProvideValue is called with a null service provider, which runs the markup extension
            // from code rather than XAML.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
