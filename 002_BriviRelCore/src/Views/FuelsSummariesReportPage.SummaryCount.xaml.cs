/*
 * Builds a cell template showing one centered, non-wrapping label whose text is converted from the
 * bound item, looking up resources on the page first and then on the application.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesReportPage : ContentPage
    {
        private DataTemplate CreateSummaryCountTemplate()
        {
            // The factory runs each time a view is created, so the resource lookups below repeat
            // per cell.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                // Key "FontSize10" must resolve to a boxed double for the cast to succeed.
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Binding.SelfPath binds the whole item; the converter also receives dataGrid as
                // its parameter.
                label.SetBinding(Label.TextProperty, new Binding(
                    Binding.SelfPath,
                    converter: (IValueConverter)FindStaticResource("SummarySuckCountConverter"),
                    converterParameter: dataGrid));

                layout.Children.Add(label);
                return layout;
            });
        }

        /// <summary>
        /// A page resource wins over an application resource with the same key; null means neither
        /// holds it.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
