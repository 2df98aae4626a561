/*
 * Builds the cell template for the litres-consumed summary in the data grid. Each cell is a
 * horizontal stack holding one centred, non-wrapping label, and the label's text comes from a
 * converter resource.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Interfaces;
using BriviRel.Core.ViewModels;
using Prism.Navigation;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesReportPage : ContentPage
    {
        private DataTemplate CreateLiterConsumableTemplate()
        {
            // The factory lambda runs once for each realised cell, so no two cells share a layout
            // or label.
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
                    LineBreakMode = LineBreakMode.NoWrap
                };
                // The path "." binds the whole binding context rather than one property, and
                // passing dataGrid as the parameter gives the converter access to the grid itself.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SummaryLiterConsumableConverter"),
                    converterParameter: dataGrid));
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
