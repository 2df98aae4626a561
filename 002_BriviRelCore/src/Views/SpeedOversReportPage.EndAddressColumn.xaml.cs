/*
 * Builds, in code, the cell templates for a speed-overs report's end-address and total-time
 * columns, centring each text and sizing it with a shared font-size resource. Each template is a
 * factory, so every cell gets its own new label, and resources are resolved when a cell is
 * created.
 */
using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SpeedOversReportPage : ContentPage
    {

        /// <summary>
        /// Keys in the page's own resources take precedence; otherwise the application-wide
        /// dictionary is read by indexer.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateEndAddressTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)GetStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Reads EndAddress from each row's binding context.
                label.SetBinding(Label.TextProperty, new Binding("EndAddress"));
                return label;
            });
        }

        private DataTemplate CreateTotalTimeTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                var label = new Label
                {
                    FontSize = (double)GetStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Path "." hands the whole row object to the converter, with dataGrid passed as
                // its parameter.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)GetStaticResource("SummarySpeedOverTotalTimeConverter"),
                    converterParameter: dataGrid));
                layout.Children.Add(label);
                // The template's root is the horizontal layout, not the label.
                return layout;
            });
        }
    }
}
