/*
 * Builds a data template whose content is a horizontal stack holding one centered, non-wrapping
 * label. The label's text comes from the "SummaryPourCountConverter" resource, applied to the
 * cell's whole binding context, with the page's dataGrid passed as the converter parameter.
 */
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesReportPage : ContentPage
    {

        private DataTemplate CreatePourCountSummaryTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every cell gets
            // its own layout and label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };

                // The path "." binds the entire binding context object rather than one of its
                // properties.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SummaryPourCountConverter"),
                    converterParameter: dataGrid));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
