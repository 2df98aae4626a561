/*
 * Builds two cell templates for the temperature report grid: a tappable temperature cell and a
 * translated bold header for the sensor-count column. The cell's button runs the page view model's
 * DetailTemperatureCommand with the row's OrderNumber. Its font size comes from
 * FindStaticResource, which looks in the page resources first and then the application resources.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Sharpnado.MaterialFrame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ReportTableTemperature : ContentPage
    {
        private DataTemplate CreateTemperatureCellTemplate()
        {
            return new DataTemplate(() =>
            {
                // FindStaticResource throws KeyNotFoundException when neither dictionary has
                // "FontSize10", so a missing key fails when the grid builds the cell.
                var button = new Button
                {
                    BackgroundColor = Color.Transparent,
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The cell's BindingContext is the grid row, so the command is reached through the
                // page's own BindingContext by using the page as the binding source.
                button.SetBinding(Button.CommandProperty, new Binding("BindingContext.DetailTemperatureCommand", source: this));
                // Each row passes its own order number, so the details opened belong to the tapped
                // row.
                button.SetBinding(Button.CommandParameterProperty, "OrderNumber");
                // The row's Temperature value becomes the button caption, so the reading itself is
                // what the user taps.
                button.SetBinding(Button.TextProperty, "Temperature");
                button.SetDynamicResource(Button.TextColorProperty, "PrimaryColor");
                return button;
            });
        }

        private DataTemplate CreateSensorCountHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // The caption is translated each time the template builds a header, then stays
                // fixed on that label.
                var translation = new TranslateResourceExtension { Text = "ReportTemperature_Label_Grid_NumberOfSensors" };
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)translation).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }
    }
}
