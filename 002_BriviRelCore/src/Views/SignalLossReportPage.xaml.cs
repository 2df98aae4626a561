/*
 * Builds, in code, the item template for a list of signal-loss entries. Each item is a tappable
 * vertical stack with a time line above a date line, both formatted from the item's StartTime by
 * converters fetched as resources. Tapping an item passes its OrderNumber to a command on the
 * page's binding context.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignalLossReportPage : ContentPage
    {
        private DataTemplate CreateSignalLossItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout { Spacing = 1 };

                var tapGesture = new TapGestureRecognizer();
                // The source is the page itself, so the path reaches the page's view model instead
                // of the list item, which is the binding context inside the template.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DetailSignalLossCommand", source: this));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("OrderNumber"));
                tapGesture.NumberOfTapsRequired = 1;
                itemLayout.GestureRecognizers.Add(tapGesture);

                var timeLabel = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10")
                };
                // If the converter key is found in neither resource set, the lookup returns null
                // and the binding applies no converter.
                timeLabel.SetBinding(Label.TextProperty, new Binding("StartTime", converter: (IValueConverter)FindStaticResource("TimeConverter")));
                timeLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                // End here and Start on the date label draw the two lines toward each other.
                timeLabel.VerticalTextAlignment = TextAlignment.End;
                itemLayout.Children.Add(timeLabel);

                var dateLabel = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10")
                };
                dateLabel.SetBinding(Label.TextProperty, new Binding("StartTime", converter: (IValueConverter)FindStaticResource("DateConverter")));
                dateLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                dateLabel.VerticalTextAlignment = TextAlignment.Start;
                itemLayout.Children.Add(dateLabel);

                return itemLayout;
            });
        }

        /// <summary>
        /// Page resources win over application resources with the same key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
