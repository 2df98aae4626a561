/*
 * Builds, in code, the header and cell templates for a start-time column. The header is a bold,
 * centered label with a translated title, and each cell binds its text to the row's StartTime
 * through a date-time converter. Resources are looked up on the page first and then on the
 * application.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    public partial class TransportBusinessPage : ContentPage
    {		

        private DataTemplate CreateStartTimeHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "ReportBusiness_Header_TitleStartTime" }).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource is used here, so the text color follows any later replacement
                // of "WhiteColor".
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateStartTimeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindPageResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, new Binding("StartTime", converter: (IValueConverter)FindPageResource("DateTimeViewConverter")));
                return label;
            });
        }

        private object FindPageResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // This line is reached when the page has no resources or its dictionary lacks the key.
            return Application.Current.Resources[key];
        }
	}
}
