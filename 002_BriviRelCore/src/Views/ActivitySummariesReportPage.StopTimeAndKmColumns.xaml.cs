/*
 * Supplies three label-based data templates for the activity summaries report table: a cell
 * showing joined stop times, a header for the GPS kilometre column, and a cell showing GPS
 * kilometres. Each template's factory lambda builds a new centred Label every time the template is
 * inflated, so no label instance is shared between rows. The cell templates get their text from
 * properties on each row's binding context.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ActivitySummariesReportPage : ContentPage
    {
        private DataTemplate CreateTotalTimeStopsCellTemplate()
        {
            // The font size comes from the application resource "FontSize10", read and cast to
            // double each time a cell is created, so that resource must exist as a double by then.
            return new DataTemplate(() =>
            {
                var label = new Label();
                label.FontSize = (double)Xamarin.Forms.Application.Current.Resources["FontSize10"];
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.SetBinding(Label.TextProperty, "JoinTotalTimeStops");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.SetValue(Label.XAlignProperty, TextAlignment.Center);
                label.SetValue(Label.YAlignProperty, TextAlignment.Center);
                return label;
            });
        }

        private DataTemplate CreateKmGpsHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label();
                label.FontAttributes = FontAttributes.Bold;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The translation is resolved once, when the header label is created, by calling
                // the markup extension directly with a null service provider.
                label.Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "ActivitySummariesReport_Table_KmGPS" }).ProvideValue(null);
                // A dynamic resource is used so the header text colour follows any later change to
                // the "WhiteColor" resource.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.SetValue(Label.XAlignProperty, TextAlignment.Center);
                label.SetValue(Label.YAlignProperty, TextAlignment.Center);
                return label;
            });
        }

        private DataTemplate CreateTotalKmGpsCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label();
                label.FontSize = (double)Xamarin.Forms.Application.Current.Resources["FontSize10"];
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.Center;
                // The "0.##" format keeps at most two decimals and drops trailing zeros: 7 shows
                // as "7", 3.1 as "3.1", 2.456 as "2.46".
                label.SetBinding(Label.TextProperty, "TotalKmGps", stringFormat: "{0:0.##}");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.SetValue(Label.XAlignProperty, TextAlignment.Center);
                label.SetValue(Label.YAlignProperty, TextAlignment.Center);
                return label;
            });
        }
    }
}
