/*
 * Builds in code the row template for the maintenance list. Each item becomes a two-row grid
 * holding a tappable plate code, two numeric cells with separators, three colored count badges and
 * a thin bottom line. The constructor installs the factory after the XAML loads, and the factory
 * calls small helpers that create cells and bind them to the row item. Visibility of the two value
 * cells, and of the separators after them, comes from one converter fed the whole item and a
 * norm-type parameter. Styling values and converters are looked up by key, in the page's resources
 * first and then the application's.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceListPage : ContentPage
    {
        public MaintenanceListPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the named listMaintenance field. The
            // factory runs whenever the list needs a new row view, so each such row gets its own
            // view tree.
            listMaintenance.ItemTemplate = new DataTemplate(CreateMaintenanceItemView);
        }

        private View CreateMaintenanceItemView()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            // Row 0 holds the content at 35 units high. Row 1 is a one-unit row for the bottom
            // divider.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            // Seven columns in all: a fixed 80-wide plate column, five auto columns (indexes 1 to
            // 5) for value cells and separators, and a star column that gives the count badges the
            // remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
            for (int column = 0; column < 5; column++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var plateContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The source is the page, so the command is read from the page's BindingContext rather
            // than from the row item. The parameter "." passes the tapped row item itself.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewDetailMaintenanceVehicleCommand", source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            plateContent.GestureRecognizers.Add(tap);
            var plateLabel = new Label
            {
                FontSize = (double)FindResource("FontSize10"),
                TextColor = (Color)FindResource("PrimaryColor")
            };
            plateLabel.SetBinding(Label.TextProperty, "PrivateCode");
            plateContent.Children.Add(plateLabel);
            var plateCell = new StackLayout();
            plateCell.Children.Add(plateContent);
            AddToGrid(grid, plateCell, 0, 0);

            // This separator has no norm type, so it stays visible. Separators "1" and "2" share
            // the visibility rule of the value cell just before them, so a hidden cell leaves no
            // stray divider.
            AddToGrid(grid, CreateSeparator(null), 0, 1);
            AddToGrid(grid, CreateValueCell("AccumulatedKm", "1"), 0, 2);
            AddToGrid(grid, CreateSeparator("1"), 0, 3);
            AddToGrid(grid, CreateValueCell("AccumulatedMachineOn", "2"), 0, 4);
            AddToGrid(grid, CreateSeparator("2"), 0, 5);

            var counts = new FlexLayout
            {
                AlignItems = FlexAlignItems.Center,
                Direction = FlexDirection.Row,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                JustifyContent = FlexJustify.SpaceAround,
                VerticalOptions = LayoutOptions.Center
            };
            // Only the overdue badge keeps the label's default horizontal options.
            counts.Children.Add(CreateCountFrame("CategoryOverdueCount", "HasDataBackgroundColorOverDueConverter", false));
            counts.Children.Add(CreateCountFrame("CategoryDueSoonCount", "HasDataBackgroundColorDueSoonConverter", true));
            counts.Children.Add(CreateCountFrame("CategoryUndueCount", "HasDataBackgroundColorUnDueConverter", true));
            AddToGrid(grid, counts, 0, 6);

            var bottomLine = new BoxView { StyleClass = new List<string> { "SlimLine" } };
            // Spanning all seven columns lets the line run under the whole row.
            Grid.SetColumnSpan(bottomLine, 7);
            AddToGrid(grid, bottomLine, 1, 0);

            return grid;
        }

        private View CreateValueCell(string path, string normType)
        {
            var cell = new StackLayout { WidthRequest = 80 };
            // The whole 80-wide cell, not just its label, is hidden when the converter rules out
            // this norm type for the item.
            cell.SetBinding(IsVisibleProperty, CreateNormTypeBinding(normType));
            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var label = new Label { FontSize = (double)FindResource("FontSize10") };
            // The n0 format adds group separators and drops decimals. For example, 12345.6 shows
            // as 12,346 under an English culture.
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: "{0:n0}"));
            content.Children.Add(label);
            cell.Children.Add(content);
            return cell;
        }

        private View CreateSeparator(string normType)
        {
            var separator = new BoxView
            {
                StyleClass = new List<string> { "SlimLine" },
                WidthRequest = 1
            };
            if (normType != null)
            {
                separator.SetBinding(IsVisibleProperty, CreateNormTypeBinding(normType));
            }
            return separator;
        }

        private View CreateCountFrame(string countPath, string colorConverterKey, bool fillHorizontally)
        {
            // A corner radius of 12 on a 24-high frame fully rounds the ends into a pill shape.
            var frame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 12,
                HasShadow = false,
                HeightRequest = 24,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 36
            };
            // The background color is derived from the same count that the label shows, through
            // the converter named by the key.
            frame.SetBinding(BackgroundColorProperty, new Binding(countPath, converter: (IValueConverter)FindResource(colorConverterKey)));
            var label = new Label
            {
                FontSize = (double)FindResource("FontSize10"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("WhiteColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            if (fillHorizontally)
            {
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
            }
            label.SetBinding(Label.TextProperty, countPath);
            frame.Content = label;
            return frame;
        }

        private Binding CreateNormTypeBinding(string normType)
        {
            // Binds to the row item as a whole. The converter gets the item with the norm type as
            // its parameter and must yield a bool, since callers bind the result to IsVisible.
            return new Binding(".", converter: (IValueConverter)FindResource("TypeNormConverter"), converterParameter: normType);
        }

        private static void AddToGrid(Grid grid, View view, int row, int column)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            grid.Children.Add(view);
        }

        private object FindResource(string key)
        {
            // Page resources take precedence over application resources for the same key. A key
            // found in neither returns null, which the callers' casts to double and Color cannot
            // unbox, so those keys must exist.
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
