/*
 * Builds the data templates for two kilometre value columns and a kilometre header in a report
 * grid. Both value templates share one label factory, so they differ only in the bound property.
 * The header template shows a translated, bold, centred caption.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    public partial class TransportBusinessPage : ContentPage
    {
        private DataTemplate CreateTotalKmGpsTemplate()
        {
            return new DataTemplate(() => CreateKmValueLabel("TotalKmGps"));
        }

        private DataTemplate CreateKmCOHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension
                    {
                        Text = "ReportBusiness_Header_KmCO"
                    }).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource lets the text colour follow later changes to the WhiteColor
                // resource.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateKmOfPulseMechanicalTemplate()
        {
            return new DataTemplate(() => CreateKmValueLabel("KmOfPulseMechanical"));
        }

        private Label CreateKmValueLabel(string path)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The font size is set only when the lookup yields a double; otherwise the label keeps
            // its default size.
            if (FindStaticResource("FontSize10") is double fontSize)
            {
                label.FontSize = fontSize;
            }
            // With the "0.##" format, 12.345 shows as "12.35", 12.5 as "12.5" and 12 as "12".
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: "{0:0.##}"));
            return label;
        }

    }
}
