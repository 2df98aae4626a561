/*
 * Builds the data-grid templates for a date column: a centred cell label that shows each row's
 * Date through the DateConverter resource, and a bold header whose text is translated. Both
 * templates take their resources from FindResource, which looks in the page first and then in the
 * application.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Core.ViewModels.Archives.ActivityDetails;
using BriviRel.Core.ViewModels.Archives.ActivitySummary;
using BriviRel.Entities;
using BriviRel.Utilities;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{    
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private DataTemplate CreateDateCellTemplate()
        {
            // The factory runs for each cell the grid creates, so resources are looked up then,
            // not when the template is built.
            return new DataTemplate(() =>
            {
                // The FontSize10 key must resolve to a double; if it is missing, FindResource
                // returns null and the unboxing cast throws.
                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // If DateConverter is missing, the cast gives a null converter and the Date value
                // is shown unconverted.
                label.SetBinding(Label.TextProperty, new Binding("Date", converter: (IValueConverter)FindResource("DateConverter")));
                return label;
            });
        }

        private DataTemplate CreateStartEndTimeHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // The text is resolved once for each header label, so it does not follow a later
                // change to the translation.
                var translation = new TranslateResourceExtension { Text = "DetailsReport_Table_StartEndTime" };
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)translation).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource, unlike the FindResource lookups, keeps the colour updated
                // when WhiteColor is replaced.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private object FindResource(string key)
        {
            // Page resources are checked first, so a page key overrides an application key with
            // the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // A key found in neither dictionary returns null, and callers cast that result
            // directly.
            return null;
        }
    }
}
