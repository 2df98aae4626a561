/*
 * Builds a template whose labels show the translated video-link header text, bold and centred, in
 * the "WhiteColor" resource colour.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Views.Report.StationDetails;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.StationDetails
{
    public partial class StationDetailsPage : ContentPage
    {
        private DataTemplate CreateVideoLinkHeaderTemplate()
        {
            // The factory runs each time the template is instantiated, so each header gets its own
            // label.
            return new DataTemplate(() =>
            {
                var header = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                var translation = new TranslateResourceExtension { Text = "ReportStation_Header_VideoLink" };
                // The extension is used from code, so the cast exposes ProvideValue, which
                // receives no service provider here.
                header.Text = (string)((IMarkupExtension)translation).ProvideValue(null);
                // Dynamic binding tracks later changes to the "WhiteColor" resource.
                header.SetDynamicResource(Label.TextColorProperty, "WhiteColor");

                return header;
            });
        }
    }
}
