/*
 * Builds two Xamarin.Forms DataTemplates for a report table column: a bold, centered header label
 * with translated text and a themed color, and a small centered cell label bound to each row's
 * DataTypeStr. The cell font size is looked up first in the page's resources, then in the
 * application's resources.
 */
using BriviRel.Core.Helpers;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml; 

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private DataTemplate CreateTripCompensatoryHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "DetailsReport_Table_TripCompensatory" }).ProvideValue(null)
                };
                // A dynamic resource keeps the header color in step if the WhiteColor entry is
                // later replaced.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;
                return label;
            });
        }

        private DataTemplate CreateDataTypeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                // The factory runs once per realized cell, so the font size lookup repeats for
                // each row.
                var label = new Label
                {
                    FontSize = (double)GetStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "DataTypeStr");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;
                return label;
            });
        }

        private object GetStaticResource(string key)
        {
            // Page-level resources take precedence over application-wide entries with the same
            // key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
