/*
 * Builds the header and cell templates for a column that shows each row's TimeOutStation value.
 * The header is a bold label with translated text, and each cell is a small label bound to
 * TimeOutStation through DateTimeViewConverter. Both templates get their style values through
 * FindStaticResource, which checks page resources and then application resources.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels.Report.StationDetails;
using BriviRel.Entities;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.StationDetails
{
    public partial class StationDetailsPage : ContentPage
    {       

        private DataTemplate CreateTimeOutStationHeaderTemplate()
        {
            // The factory lambda runs on every instantiation of the template, so each header gets
            // its own Label.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                var translate = new TranslateResourceExtension { Text = "ReportStation_Header_TitleUottoStation" };
                // The markup extension is called directly with no service provider, so Text
                // becomes a fixed string and not a binding.
                label.Text = (string)((IMarkupExtension)translate).ProvideValue(null);
                // A dynamic resource lets the colour follow any runtime change to "WhiteColor".
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateTimeOutStationCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path resolves against each row's BindingContext, and the converter is
                // fetched on every instantiation.
                label.SetBinding(Label.TextProperty, new Binding("TimeOutStation", converter: (IValueConverter)FindStaticResource("DateTimeViewConverter")));
                return label;
            });
        }

        /// <summary>
        /// Page resources take precedence, so a key defined in both places returns the page's
        /// value, and a key found in neither returns null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
