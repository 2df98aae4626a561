/*
 * Builds a tappable cell template that shows a row's start time, and looks up style resources on
 * the page before falling back to the application. Tapping a cell runs the page view model's
 * detail command with that row's order number.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PourFuelReportPage : ContentPage
    {
        private DataTemplate CreateStartTimeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                // The source is the page itself, so this path reads the page's view model; the
                // parameter binding below has no source and so reads the row item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DetailPourFuelCommand", source: this));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("OrderNumber"));
                tapGesture.NumberOfTapsRequired = 1;

                var layout = new StackLayout { Spacing = 1 };
                layout.GestureRecognizers.Add(tapGesture);

                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                label.SetBinding(Label.TextProperty, new Binding("StartTime", converter: (IValueConverter)FindStaticResource("DateTimeViewConverter")));
                // A dynamic resource keeps the text color in step with later changes to
                // PrimaryColor, while the static lookups above are read once per created cell.
                label.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;

                layout.Children.Add(label);
                return layout;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page resources win over application resources with the same key, and a key missing
            // from both makes the application dictionary's indexer throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
