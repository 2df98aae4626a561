/*
 * Builds the cell template for the mechanical-kilometre summary, a horizontal stack holding one
 * centered, non-wrapping label whose text a converter produces from the bound item and the page's
 * dataGrid.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private DataTemplate CreateTotalKmMechanicalTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Path "." hands the whole binding context to the converter rather than one
                // property.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SummaryTotalKmMechanicalConverter"),
                    converterParameter: FindByName("dataGrid")));

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                layout.Children.Add(label);
                return layout;
            });
        }

    }
}
