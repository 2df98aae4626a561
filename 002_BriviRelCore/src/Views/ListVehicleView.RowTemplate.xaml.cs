/*
 * Builds in code the visual tree for one row of a vehicle list and hands it back as an object. The
 * tree is a two-row grid: the first row holds an image bound to Icon next to a text column with
 * Name and CountCar, and the second row holds a thin gray separator line. The label and separator
 * colors are set as dynamic resources, so they follow later changes to the WhiteColor and
 * GrayColor keys. FindStaticResource supplies the count's converter by checking the view's own
 * Resources first, then the application's.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class ListVehicleView : ContentView
    {
        private object LoadDataTemplate()
        {
            // Zero spacing keeps the separator in row 1 flush against the content row above it.
            var grid0 = new Grid();
            grid0.ColumnSpacing = 0.0d;
            grid0.RowSpacing = 0.0d;

            // Both rows are Auto, so each row's height follows its content: the padded image and
            // labels, then the 0.5 separator.
            var row0 = new RowDefinition();
            row0.Height = GridLength.Auto;
            grid0.RowDefinitions.Add(row0);
            var row1 = new RowDefinition();
            row1.Height = GridLength.Auto;
            grid0.RowDefinitions.Add(row1);

            var stackLayout2 = new StackLayout();
            stackLayout2.Padding = new Thickness(10.0d);
            stackLayout2.Orientation = StackOrientation.Horizontal;
            stackLayout2.Spacing = 5.0d;
            stackLayout2.VerticalOptions = LayoutOptions.FillAndExpand;

            var cachedImage = new CachedImage();
            cachedImage.HorizontalOptions = LayoutOptions.Start;
            cachedImage.SetBinding(CachedImage.SourceProperty, new Binding("Icon"));
            cachedImage.VerticalOptions = LayoutOptions.Center;
            cachedImage.WidthRequest = 40.0d;
            stackLayout2.Children.Add(cachedImage);

            var stackLayout1 = new StackLayout();
            stackLayout1.Spacing = 3.0d;
            stackLayout1.VerticalOptions = LayoutOptions.Center;

            var label = new Label();
            label.HorizontalOptions = LayoutOptions.Start;
            label.HorizontalTextAlignment = TextAlignment.Start;
            label.SetBinding(Label.TextProperty, new Binding("Name"));
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            label.VerticalOptions = LayoutOptions.Center;
            stackLayout1.Children.Add(label);

            var stackLayout0 = new StackLayout();
            stackLayout0.Orientation = StackOrientation.Horizontal;
            stackLayout0.VerticalOptions = LayoutOptions.Center;

            var label0 = new Label();
            label0.HorizontalOptions = LayoutOptions.Start;
            // The converter is looked up once, while the template is built; if the lookup yields
            // null, the cast passes null and the count is shown unconverted.
            label0.SetBinding(Label.TextProperty, new Binding("CountCar", converter: (IValueConverter)FindStaticResource("UnitConverter")));
            label0.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            label0.VerticalOptions = LayoutOptions.Center;
            stackLayout0.Children.Add(label0);

            stackLayout1.Children.Add(stackLayout0);
            stackLayout2.Children.Add(stackLayout1);
            grid0.Children.Add(stackLayout2);

            var boxView0 = new BoxView();
            // The content stack sets no row and so sits in row 0; this line alone moves the
            // separator below it.
            boxView0.SetValue(Grid.RowProperty, 1);
            boxView0.SetDynamicResource(VisualElement.BackgroundColorProperty, "GrayColor");
            boxView0.HeightRequest = 0.5d;
            boxView0.HorizontalOptions = LayoutOptions.FillAndExpand;
            boxView0.VerticalOptions = LayoutOptions.Start;
            grid0.Children.Add(boxView0);

            return grid0;
        }

        private object FindStaticResource(string key)
        {
            // A key found in the view's own Resources wins over an application resource with the
            // same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // With no current application this returns null instead of reaching the indexer.
            return Application.Current?.Resources[key];
        }
    }
}
