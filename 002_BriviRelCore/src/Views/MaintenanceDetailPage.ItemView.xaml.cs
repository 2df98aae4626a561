/*
 * Builds, in code, the view for one maintenance record on the maintenance detail page.
 * CreateMaintenanceItemTemplate wraps CreateMaintenanceItemView in a DataTemplate, and every
 * binding inside resolves against that record as its BindingContext. The root grid puts a
 * status-coloured badge with the service name in a fixed left column. To its right it stacks a
 * date row and two norm rows, one for kilometres and one for hours. The date and norm grids get
 * identical columns from AddDetailColumns so their cells line up vertically. Converters, font
 * sizes and colours come through FindResource, which checks page resources before application
 * resources.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Resources;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class MaintenanceDetailPage : ContentPage
    {
        /// <summary>
        /// Shared light fill for every cell of the date row; the norm rows keep the default
        /// background.
        /// </summary>
        private static readonly Color HeaderBackgroundColor = Color.FromHex("#D2F7FF");

        public MaintenanceDetailPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Passing the factory method, rather than a built view, makes the template call
        /// CreateMaintenanceItemView once per realised item, so each record gets its own control
        /// tree.
        /// </summary>
        private DataTemplate CreateMaintenanceItemTemplate()
        {
            return new DataTemplate(CreateMaintenanceItemView);
        }

        private View CreateMaintenanceItemView()
        {
            var root = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The first row's 35 matches the date grid's single 35-high row. The Auto rows take
            // each norm grid's 35 + 1 height and shrink to nothing when that grid is hidden.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Service name on a badge coloured by maintenance status
            var statusBadge = new StackLayout { Padding = new Thickness(10) };
            Grid.SetRow(statusBadge, 0);
            // Spanning all three rows makes the badge's height follow whichever rows are visible.
            // For example, with only the km row shown it is 35 + 36 = 71 high; with both norm rows
            // shown it is 107.
            Grid.SetRowSpan(statusBadge, 3);
            Grid.SetColumn(statusBadge, 0);
            // The badge colour is derived from MaintenanceStatus by the converter resource, so it
            // updates when the status changes.
            statusBadge.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("MaintenanceStatus", converter: (IValueConverter)FindResource("BackgroundColorStatusTypeConverter")));

            // FindResource("FontSize10") must return a double here, because unboxing a null result
            // throws.
            var serviceName = new Label
            {
                FontSize = (double)FindResource("FontSize10"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 4
            };
            serviceName.SetBinding(Label.TextProperty, new Binding("ServiceName"));
            statusBadge.Children.Add(serviceName);
            root.Children.Add(statusBadge);

            root.Children.Add(CreateDateGrid());
            // Row and normType go together: "1" fills row 1 with km values and "2" fills row 2
            // with hour values. Only the km row passes true, so only its remaining value is drawn
            // in DangerousColor.
            root.Children.Add(CreateNormGrid(1, "1", "ic_distance.png", "Km", "NormKm", "AccumulationKm", "KmRemain", true));
            root.Children.Add(CreateNormGrid(2, "2", "ic_turnon_time_on_day.png", "Giờ", "NormHour", "AccumulationMachineOn", "HourRemain", false));

            return root;
        }

        /// <summary>
        /// Column use: the date icon covers columns 0 and 1 (51 units). The two dates sit in the
        /// 100- and 120-wide columns, and the tappable detail arrow fills the star column.
        /// </summary>
        private Grid CreateDateGrid()
        {
            var grid = new Grid { ColumnSpacing = 0 };
            Grid.SetRow(grid, 0);
            Grid.SetColumn(grid, 1);
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            AddDetailColumns(grid);

            var iconCell = new StackLayout { BackgroundColor = HeaderBackgroundColor };
            Grid.SetRow(iconCell, 0);
            Grid.SetColumn(iconCell, 0);
            Grid.SetColumnSpan(iconCell, 2);
            var dateIcon = CreateIcon("ic_date_range_black.png", 20);
            dateIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
            dateIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            iconCell.Children.Add(dateIcon);
            grid.Children.Add(iconCell);

            var maintainDateCell = CreateCell(2, CreateCaptionLabel("Ngày bảo dưỡng"), CreateValueLabel("MaintainDate", "DateConverter"));
            maintainDateCell.BackgroundColor = HeaderBackgroundColor;
            grid.Children.Add(maintainDateCell);

            var nextMaintainDateCell = CreateCell(3, CreateCaptionLabel("Ngày bảo dưỡng kế tiếp"), CreateValueLabel("NextMaintainDate", "DateConverter"));
            nextMaintainDateCell.BackgroundColor = HeaderBackgroundColor;
            grid.Children.Add(nextMaintainDateCell);

            var detailCell = new StackLayout { BackgroundColor = HeaderBackgroundColor };
            Grid.SetRow(detailCell, 0);
            Grid.SetColumn(detailCell, 4);
            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command is read from the BindingContext of the element named "root" in the
            // page's XAML name scope, not from the record, so one page-level command serves every
            // item. The local grid named root in CreateMaintenanceItemView is a different object.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ViewDetailMaintenanceCommand", source: this.FindByName("root")));
            // The "." path sends the record itself as the command parameter, telling the command
            // which item was tapped.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            detailCell.GestureRecognizers.Add(tapGesture);

            var detailIcon = CreateIcon("ic_sortdown.png", 15);
            detailIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
            detailIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            // Rotation is in degrees clockwise, so 270 equals a quarter turn counter-clockwise.
            detailIcon.Rotation = 270;
            detailCell.Children.Add(detailIcon);
            grid.Children.Add(detailCell);

            return grid;
        }

        /// <summary>
        /// Builds one norm row. The norm, in-period and remaining values sit in columns 2–4, under
        /// captions, beside a unit icon and text.
        /// </summary>
        private Grid CreateNormGrid(int row, string normType, string unitIcon, string unitText,
            string normPath, string accumulationPath, string remainPath, bool highlightRemain)
        {
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            Grid.SetRow(grid, row);
            Grid.SetColumn(grid, 1);
            // Visibility is computed from the whole record by TypeNormConverter with normType as
            // the parameter. A hidden grid collapses its Auto row in the root grid.
            grid.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(".", converter: (IValueConverter)FindResource("TypeNormConverter"), converterParameter: normType));
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            // This 1-high second row exists only to carry the bottom line across all five columns.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            AddDetailColumns(grid);

            var unitCell = new StackLayout();
            Grid.SetRow(unitCell, 0);
            Grid.SetColumn(unitCell, 0);
            var unit = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 3
            };
            unit.Children.Add(CreateIcon(unitIcon, 10));
            unit.Children.Add(new Label { FontSize = (double)FindResource("FontSize10"), Text = unitText });
            unitCell.Children.Add(unit);
            grid.Children.Add(unitCell);

            // The vertical separator occupies the 1-wide column 1, and only in the top row.
            var separator = CreateSlimLine();
            Grid.SetRow(separator, 0);
            Grid.SetColumn(separator, 1);
            grid.Children.Add(separator);

            grid.Children.Add(CreateCell(2, CreateCaptionLabel("Định mức"), CreateValueLabel(normPath)));
            grid.Children.Add(CreateCell(3, CreateCaptionLabel("Trong kỳ"), CreateValueLabel(accumulationPath)));

            var remainLabel = CreateValueLabel(remainPath);
            if (highlightRemain)
            {
                remainLabel.TextColor = (Color)FindResource("DangerousColor");
            }
            grid.Children.Add(CreateCell(4, CreateCaptionLabel("Còn lại"), remainLabel));

            var bottomLine = CreateSlimLine();
            Grid.SetRow(bottomLine, 1);
            Grid.SetColumn(bottomLine, 0);
            Grid.SetColumnSpan(bottomLine, 5);
            grid.Children.Add(bottomLine);

            return grid;
        }

        /// <summary>
        /// Widths are 50, 1, 100, 120 and star, so the fixed part is 271 and column 4 takes
        /// whatever width is left. Both the date and norm grids use this, which keeps their columns
        /// aligned.
        /// </summary>
        private static void AddDetailColumns(Grid grid)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        }

        /// <summary>
        /// Every cell is placed in row 0; the caller only chooses the column. The caption sits
        /// above the value, both centred in the cell.
        /// </summary>
        private static StackLayout CreateCell(int column, Label caption, Label value)
        {
            var cell = new StackLayout();
            Grid.SetRow(cell, 0);
            Grid.SetColumn(cell, column);

            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0
            };
            content.Children.Add(caption);
            content.Children.Add(value);
            cell.Children.Add(content);
            return cell;
        }

        /// <summary>
        /// Captions use a fixed size of 8 instead of a font-size resource, so they stay smaller
        /// than the values.
        /// </summary>
        private static Label CreateCaptionLabel(string text)
        {
            return new Label { FontSize = 8, Text = text };
        }

        private Label CreateValueLabel(string path, string converterKey = null)
        {
            var label = new Label { FontSize = (double)FindResource("FontSize10") };
            // A converter is attached only when a key is given. Dates pass DateConverter, while
            // norm values bind their raw property text.
            var binding = converterKey == null
                ? new Binding(path)
                : new Binding(path, converter: (IValueConverter)FindResource(converterKey), converterParameter: "");
            label.SetBinding(Label.TextProperty, binding);
            return label;
        }

        private static IconView CreateIcon(string source, double size)
        {
            var icon = new IconView
            {
                HeightRequest = size,
                WidthRequest = size
            };
            // As a dynamic resource, the icon's foreground follows later changes to the
            // "BlackColor" resource, unlike the one-time lookups through FindResource.
            icon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            icon.SetValue(IconView.SourceProperty, source);
            return icon;
        }

        private static BoxView CreateSlimLine()
        {
            return new BoxView { StyleClass = new List<string> { "SlimLine" } };
        }

        /// <summary>
        /// Looks in the page's own Resources first, then in Application.Current.Resources, and
        /// returns null when neither has the key. Callers cast the result directly, so casts to
        /// double or Color need the key to exist.
        /// </summary>
        private object FindResource(string key)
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
