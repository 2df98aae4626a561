/*
 * Builds the cell template for a gasoline norms summary: a horizontal row with one centred,
 * non-wrapping label whose text a converter resource derives from the bound item, with the page's
 * dataGrid element passed along.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesReportPage : ContentPage
    {

        private DataTemplate CreateSummaryNormsOfGasolineTemplate()
        {
            // The factory lambda runs for each created view, so resources and the dataGrid lookup
            // are resolved again per cell.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var label = new Label();
                label.FontSize = (double)FindResource("FontSize10");
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.LineBreakMode = LineBreakMode.NoWrap;
                // Path "." binds the whole binding context, so the converter receives the entire
                // item rather than one property.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SummaryNormsOfGasonlineConverter"),
                    converterParameter: FindByName("dataGrid")));
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
