/*
 * Builds a data-grid cell template in which a centered, non-wrapping label shows text that a
 * resource converter derives from the whole bound row item, with the page's grid passed along as
 * the converter parameter.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesReportPage : ContentPage
    {
        private DataTemplate CreateTotalKmGpsTemplate()
        {
            // The factory runs once for each templated cell, so every cell gets its own layout and
            // label.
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
                // The path "." binds the entire item rather than one property, and the grid is
                // looked up by name when each cell is built.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SummaryTotalKmGpsConverter"),
                    converterParameter: this.FindByName<SfDataGrid>("dataGrid")));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
