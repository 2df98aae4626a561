/*
 * Builds the data templates for the speed-over distance cells and the Vmax column header and cells
 * of SpeedOversReportPage. Each method returns a DataTemplate whose factory makes one centred,
 * fill-and-expand Label. The two cell templates bind the label text to a property of the row's
 * binding context and take their font size from the "FontSize10" resource, which the cast requires
 * to be a double.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels.Report.SpeedOvers;
using BriviRel.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SpeedOversReportPage : ContentPage
    {

        private DataTemplate CreateSpeedOverDistanceCellTemplate()
        {
            // The factory lambda runs each time the template creates a view, so every cell gets
            // its own Label and repeats the font-size lookup.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against the label's BindingContext, so the row item needs a
                // SpeedOverDistance property.
                label.SetBinding(Label.TextProperty, "SpeedOverDistance");
                return label;
            });
        }

        private DataTemplate CreateVmaxHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // The translation is resolved once here by calling ProvideValue with no service
                // provider, so the header holds a fixed string.
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "SpeedOversReport_Table_Vmax" }).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource rather than a fixed value, so the header colour follows later
                // changes to "WhiteColor".
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateVmaxCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Resolved against the row item like the distance cell, so the row item needs a
                // Vmax property.
                label.SetBinding(Label.TextProperty, "Vmax");
                return label;
            });
        }

    }
}
