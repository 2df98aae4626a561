/*
 * Builds the per-item view for the temperature chart page: a centered title above a row with a
 * temperature icon and a bold reading. The returned DataTemplate expects each bound item to expose
 * Title, Temperature and Color, which drive the two labels' text and the reading's color.
 */
using System.Collections.Generic;
using System.Drawing;
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class TemperatureChartPage : ContentPage
    {
        private static DataTemplate CreateTemperatureItemTemplate()
        {
            // Passing the method rather than a built view makes the template call it for each
            // item, so every item gets its own controls.
            return new DataTemplate(CreateTemperatureItemView);
        }

        private static object CreateTemperatureItemView()
        {
            var titleLabel = new Label
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");

            var icon = new IconView
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Center
            };
            // A dynamic resource makes the icon follow later changes to PrimaryColor.
            icon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            icon.SetValue(IconView.SourceProperty, "ic_temperature.png");

            var temperatureLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center,
                StyleClass = new List<string> { "BoldText" }
            };
            // The format trims to at most two decimals, so 21.456 shows as "21.46 °C" and 20 shows
            // as "20 °C".
            temperatureLabel.SetBinding(Label.TextProperty, new Binding("Temperature", stringFormat: "{0:0.##} °C"));
            temperatureLabel.SetBinding(Label.TextColorProperty, "Color");

            var valueLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            valueLayout.Children.Add(icon);
            valueLayout.Children.Add(temperatureLabel);

            var itemLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center
            };
            // Adding the title first places it above the icon and value row.
            itemLayout.Children.Add(titleLabel);
            itemLayout.Children.Add(valueLayout);

            return itemLayout;
        }
    }
}
