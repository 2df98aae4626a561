/*
 * Builds the two views for the end-time column of the transport business report: a bold, centered
 * header label with translated title text, and a cell label that shows each row's EndTime. Both
 * are read from application resources, so those keys must exist before either method runs.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    public partial class TransportBusinessPage : ContentPage
    {
        private object LoadEndTimeHeaderTemplate()
        {
            var endTimeHeaderLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "ReportBusiness_Header_TitleEndTime" }).ProvideValue(null),
                VerticalOptions = LayoutOptions.FillAndExpand,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };

            // A dynamic resource lets the header color follow later changes to "WhiteColor".
            endTimeHeaderLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");

            return endTimeHeaderLabel;
        }

        private object LoadEndTimeCellTemplate()
        {
            var endTimeLabel = new Label
            {
                FontSize = (double)Application.Current.Resources["FontSize10"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };

            // The path is resolved against the cell's BindingContext, and the shared converter
            // turns EndTime into the displayed text.
            var endTimeBinding = new Binding("EndTime", converter: (IValueConverter)Application.Current.Resources["DateTimeViewConverter"]);
            endTimeLabel.SetBinding(Label.TextProperty, endTimeBinding);

            return endTimeLabel;
        }
    }
}
