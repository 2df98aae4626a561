/*
 * Builds a display cell for the engine-on minutes summary: a horizontal stack holding one
 * centered, non-wrapping label whose text comes from the whole bound item through a converter.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesReportPage : ContentPage
    {
        private object LoadMinuteOfMachineOnTemplate()
        {
            StackLayout layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            Label label = new Label
            {
                FontSize = (double)FindStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Path "." binds the entire binding context rather than one property, so the converter
            // receives the full item, with dataGrid as its parameter.
            label.SetBinding(Label.TextProperty, new Binding(".",
                converter: (IValueConverter)FindStaticResource("SummaryMinuteOfMachineOnConverter"),
                converterParameter: dataGrid));

            layout.Children.Add(label);
            // The layout is returned as object.
            return layout;
        }
    }
}
