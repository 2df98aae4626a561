/*
 * Builds, in code, the header and cell views for the kilometer and temperature columns of the
 * temperature report grid. The two header builders make bold, centred labels with translated text
 * and a white text colour. The kilometer cell builder makes a centred label bound to each row's
 * Kilometer value. FindResource supplies that cell's font size from the page or application
 * resources.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ReportTableTemperature : ContentPage
    {
        private object LoadKilometerHeaderTemplate()
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The translation extension is called directly with a null service provider, so the
            // text is resolved once when the label is built and does not update afterwards.
            label.Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "ReportTemperature_Label_Grid_Kilomet" }).ProvideValue(null);
            // A dynamic resource keeps the colour in step with any later change to the
            // "WhiteColor" entry, unlike the fixed text above.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        private object LoadKilometerCellTemplate()
        {
            var label = new Label
            {
                FontSize = (double)FindResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The label reads the Kilometer property of its binding context, the row item; the
            // returned view is the StackLayout wrapping it.
            label.SetBinding(Label.TextProperty, "Kilometer");

            var stackLayout = new StackLayout();
            stackLayout.Children.Add(label);
            return stackLayout;
        }

        private object LoadTemperatureHeaderTemplate()
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "ReportTemperature_Label_Grid_Temperature" }).ProvideValue(null);
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        private object FindResource(string key)
        {
            // The page's own resources are checked before the application's, so on a duplicate key
            // the page entry wins.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Null means neither dictionary holds the key.
            return null;
        }
    }
}
