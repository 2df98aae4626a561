/*
 * Builds pieces of the loss-time report columns in code: bold header labels whose text comes from
 * translation keys, and a centred cell label bound to TotalTimes. Resources used by these pieces
 * are looked up first on the page, then on the application.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SignalLossReportPage : ContentPage
    {
        private object CreateTimeLosingHeader()
        {
            return CreateHeaderLabel("ReportSignalLoss_Title_TimeLosing");
        }

        private object CreateTotalTimesCell()
        {
            var label = new Label();
            label.FontSize = (double)FindResource("FontSize10");
            label.HorizontalTextAlignment = TextAlignment.Center;
            // The cell shows the bound TotalTimes value through the FormatTimeSpan24h converter
            // resource.
            label.SetBinding(Label.TextProperty, new Binding("TotalTimes", converter: (IValueConverter)FindResource("FormatTimeSpan24h")));
            label.VerticalTextAlignment = TextAlignment.Center;
            return label;
        }

        private object CreateStartAddressHeader()
        {
            return CreateHeaderLabel("ReportSignalLoss_Title_StartAddress");
        }

        private Label CreateHeaderLabel(string textKey)
        {
            var label = new Label();
            label.FontAttributes = FontAttributes.Bold;
            var translate = new TranslateResourceExtension { Text = textKey };
            label.Text = (string)((IMarkupExtension)translate).ProvideValue(null);
            // A dynamic resource reference, unlike a one-time lookup, lets the text colour follow
            // later changes to the WhiteColor resource.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        private object FindResource(string key)
        {
            // Page resources take precedence, so a page-level key hides an application-level key
            // of the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Null comes back when neither dictionary holds the key.
            return null;
        }
    }
}
