/*
 * Builds two pieces of the station details page in code: a centered, small-font label showing each
 * item's PeriodInOutStation value inside a StackLayout, and a bold, translated router header
 * label. FindResource supplies the font size, checking the page's own resources before the
 * application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BriviRel.Core.Helpers;

namespace BriviRel.Core.Views.Report.StationDetails
{
    public partial class StationDetailsPage : ContentPage
    {
        private object LoadPeriodInOutStationTemplate()
        {
            var label = new Label();
            label.FontSize = (double)FindResource("FontSize10");
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The path is resolved against whatever BindingContext the label ends up with.
            label.SetBinding(Label.TextProperty, new Binding("PeriodInOutStation"));
            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;

            var stackLayout = new StackLayout();
            stackLayout.Children.Add(label);
            return stackLayout;
        }

        private object LoadRouterHeaderTemplate()
        {
            var label = new Label();
            label.FontAttributes = FontAttributes.Bold;
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            var translateResourceExtension = new TranslateResourceExtension();
            translateResourceExtension.Text = "ReportStation_Header_Router";
            // The translation is read once here and stored as plain text, so it won't update
            // later.
            label.Text = (string)((IMarkupExtension)translateResourceExtension).ProvideValue(null);
            // A dynamic resource, unlike the text, follows later changes to WhiteColor.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            return label;
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // Page-level entries take precedence; the application lookup here is unchecked.
            return Application.Current.Resources[key];
        }
    }
}
