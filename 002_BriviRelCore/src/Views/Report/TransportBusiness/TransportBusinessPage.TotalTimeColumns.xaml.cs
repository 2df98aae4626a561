/*
 * Builds the header and cell templates for two report columns: total minutes and GPS kilometres.
 * Header labels are bold and centred, with translated text and a colour that follows the
 * "WhiteColor" resource. Cell labels bind to TotalTime and take their font size from "FontSize10".
 * That size is looked up in the page's resources first and then in the application's.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    public partial class TransportBusinessPage : ContentPage
    {
        private static DataTemplate CreateTotalMinutesHeaderTemplate()
        {
            // The lambda runs each time the template is realized, so every header gets a new
            // label.
            return new DataTemplate(() => CreateHeaderLabel("ReportBusiness_Header_TitleTotalMinutes"));
        }

        private DataTemplate CreateTotalTimeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // If the key is missing or its value is not a double, the label keeps its default
                // font size.
                if (FindStaticResource("FontSize10") is double fontSize)
                {
                    label.FontSize = fontSize;
                }
                // The path resolves against each cell's binding context, so the row objects need a
                // TotalTime member.
                label.SetBinding(Label.TextProperty, new Binding("TotalTime"));
                return label;
            });
        }

        private static DataTemplate CreateTotalKmGpsHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ReportBusiness_Header_TotalKmGps"));
        }

        private static Label CreateHeaderLabel(string textKey)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = ((IMarkupExtension)new TranslateResourceExtension { Text = textKey }).ProvideValue(null) as string,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A dynamic resource means the colour updates if "WhiteColor" is later replaced in the
            // resources.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        private object FindStaticResource(string key)
        {
            // A page-level entry wins over an application-level one with the same key, and null is
            // returned when neither has it.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
