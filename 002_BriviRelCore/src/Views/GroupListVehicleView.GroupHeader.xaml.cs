/*
 * Builds a group header in code: a two-row grid with a horizontal row of icon, name and count on
 * top and a thin separator below. The icon, name and count are bound by property name (Icon, Name,
 * CountCar) to whatever binding context the header inherits, and colors come from dynamic
 * resources. The count's converter is found by FindResource, which searches this view's parent
 * chain before the application resources. The constructor hides the XAML-declared status box.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupListVehicleView : ContentView
    {
        public GroupListVehicleView()
        {
            // Must run first, because it creates boxStatusVehicle from the XAML; before this call
            // the field is null.
            InitializeComponent ();
            boxStatusVehicle.IsVisible = false;
        }

        private View CreateGroupHeaderView()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            // Both rows size to content: row 0 holds the header, row 1 the separator.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var header = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var icon = new CachedImage
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            icon.SetBinding(CachedImage.SourceProperty, "Icon");
            header.Children.Add(icon);

            var texts = new StackLayout
            {
                Spacing = 3,
                VerticalOptions = LayoutOptions.Center
            };

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            // A dynamic resource, so the text color follows later changes to WhiteColor.
            nameLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            texts.Children.Add(nameLabel);

            var countLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };

            var countLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            // If UnitConverter is not found, the converter is null and CountCar is shown
            // unconverted.
            countLabel.SetBinding(Label.TextProperty, new Binding("CountCar", converter: FindResource("UnitConverter") as IValueConverter));
            countLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            countLayout.Children.Add(countLabel);

            texts.Children.Add(countLayout);
            header.Children.Add(texts);
            // Added without Grid.SetRow, so it stays in the default row 0.
            grid.Children.Add(header);

            var separator = new BoxView
            {
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(separator, 1);
            separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "GrayColor");
            grid.Children.Add(separator);

            return grid;
        }

        private object FindResource(string key)
        {
            Element element = this;
            // Climbs through Parent from this view, so the nearest matching key wins over higher
            // ones. The search sees only the tree as it stands at call time.
            while (element != null)
            {
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
                element = element.Parent;
            }

            // Tried only after the whole parent chain misses. Returns null when neither has the
            // key.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue;
            }

            return null;
        }
    }
}
