/*
 * Builds the temperature chart page in code instead of XAML: a vertical scroll view holding a
 * date-and-vehicle filter, an info card, a Syncfusion chart and a chart-type radio group, each
 * made by its own factory method. Nearly every control takes its data through string binding paths
 * on the page's binding context (Title, ListTemperature, ChartSeries, CurrentChartDisplay and
 * others) and its actions through bound commands, so the view model must expose those exact names.
 * Colors and sizes come either as dynamic resources, which follow later resource changes, or
 * through StaticResource, which reads application resources once at build time. CreateChart and
 * CreateChartTypeGroup store the chart, trackball, legend and radio group in fields.
 * SetBindingColor reads the trackball field, so CreateChart must have run first, and it takes its
 * values from TemperatureChartViewModel.Instance rather than from the binding context.
 */
using BriviRel.Core.Behaviors.Trackball;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Models.Trackball;
using BriviRel.Core.ViewModels;
using FFImageLoading.Forms;
using Prism.Behaviors;
using Syncfusion.SfChart.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class TemperatureChartPage : ContentPage
    {

        /// <summary>
        /// Builds the whole page. The order of the Children.Add calls fixes the vertical order of
        /// the sections: filter, info card, chart, then chart-type buttons. Spacing 0 leaves the
        /// gaps to each section's own margin or padding. The scroll view measures its content with
        /// unbounded height, which is why the chart gets a fixed HeightRequest in CreateChart.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetBinding(TitleProperty, "Title");
            SetDynamicResource(BackgroundColorProperty, "WhiteColor");

            NavigationPage.SetTitleView(this, CreateTitleView());

            var body = new StackLayout { Spacing = 0 };
            body.Children.Add(CreateFilter());
            body.Children.Add(CreateInfoFrame());
            body.Children.Add(CreateChart());
            body.Children.Add(CreateChartTypeGroup());

            Content = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = body
            };
        }

        /// <summary>
        /// Navigation-bar content: an Auto column sized to the close icon, and a star column that
        /// takes the remaining width for the title.
        /// </summary>
        private View CreateTitleView()
        {
            var titleGrid = new Grid
            {
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var closeImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.Start,
                Source = "ic_close.png",
                VerticalOptions = LayoutOptions.Center
            };
            // Tapping the close icon runs the bound ClosePageCommand; no command parameter is
            // passed.
            closeImage.GestureRecognizers.Add(CreateTap("ClosePageCommand"));
            titleGrid.Children.Add(closeImage, 0, 0);

            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            // Shows the same Title path that the page's own TitleProperty is bound to, in bold
            // white with tail truncation for long titles.
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            titleGrid.Children.Add(titleLabel, 1, 0);
            Grid.SetColumnSpan(titleLabel, 2);

            return titleGrid;
        }

        /// <summary>
        /// Filter area with two rows. The first row holds the from and to date pickers in equal
        /// halves. The second row holds a vehicle selector that fills the width and a fixed 40x40
        /// search button.
        /// </summary>
        private View CreateFilter()
        {
            var dateGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) }
                }
            };
            dateGrid.Children.Add(CreateDatePicker("FromDate"), 0, 0);
            dateGrid.Children.Add(CreateDatePicker("ToDate"), 1, 0);

            // The entry only displays the bound vehicle plate and shows the translated placeholder
            // when no plate is set. InputTransparent lets taps fall through to the frame's
            // recognizer, so the keyboard never opens and a tap opens vehicle selection instead.
            var vehicleEntry = new Entry
            {
                FontSize = StaticResource<double>("FontSize12"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = "Common_Label_Grid_VehiclePlate".Translate(),
                VerticalOptions = LayoutOptions.Center
            };
            vehicleEntry.SetBinding(Entry.TextProperty, "Vehicle.VehiclePlate");
            // The surrounding frame draws the visible border, with its color set through the
            // GrayColor2 resource.
            vehicleEntry.Effects.Add(new BorderlessEffect());

            var sortIcon = new IconView
            {
                Margin = new Thickness(0, 0, 5, 0),
                Foreground = Color.DimGray,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                Source = "ic_sortdown.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };

            var vehicleGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            vehicleGrid.Children.Add(vehicleEntry, 0, 0);
            vehicleGrid.Children.Add(sortIcon, 1, 0);

            var vehicleFrame = new Frame
            {
                Padding = new Thickness(5, 0, 5, 0),
                CornerRadius = 5,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                Content = vehicleGrid
            };
            vehicleFrame.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");
            // The recognizer sits on the whole frame, so a tap anywhere in the box, including the
            // sort icon, runs SelectVehicleReportCommand.
            vehicleFrame.GestureRecognizers.Add(CreateTap("SelectVehicleReportCommand"));

            var searchIcon = new IconView
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_search.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");

            var searchFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = StaticResource<Color>("PrimaryColor"),
                CornerRadius = 5,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40,
                Content = searchIcon
            };
            // The search button passes no parameter, so GetDataCommand has to read the dates and
            // vehicle from the view model properties these controls are bound to.
            searchFrame.GestureRecognizers.Add(CreateTap("GetDataCommand"));

            var searchGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            searchGrid.Children.Add(vehicleFrame, 0, 0);
            searchGrid.Children.Add(searchFrame, 1, 0);

            var filter = new StackLayout
            {
                Padding = new Thickness(10),
                VerticalOptions = LayoutOptions.Start
            };
            filter.Children.Add(dateGrid);
            filter.Children.Add(searchGrid);
            return filter;
        }

        /// <summary>
        /// Creates one date picker. datePath picks which view model property it edits, FromDate or
        /// ToDate. Both pickers share the same DateSelectedCommand binding.
        /// </summary>
        private static DateTimePickerView CreateDatePicker(string datePath)
        {
            var picker = new DateTimePickerView
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IconColor = StaticResource<Color>("PrimaryColor"),
                VerticalOptions = LayoutOptions.Center
            };
            picker.SetDynamicResource(DateTimePickerView.BorderColorProperty, "GrayColor2");
            picker.SetBinding(DateTimePickerView.DateSelectedCommandProperty, "DateSelectedCommand");
            picker.SetBinding(DateTimePickerView.DateTimeProperty, datePath);
            // These properties are set through SetValue with double literals (13d and 18d), so the
            // stored values match the double type that font and icon sizes use.
            picker.SetValue(DateTimePickerView.FontSizeProperty, 13d);
            picker.SetValue(DateTimePickerView.IconSizeProperty, 18d);
            picker.SetValue(DateTimePickerView.PickerModeProperty, PickerMode.Popup);
            return picker;
        }

        /// <summary>
        /// Info card shown above the chart. The top row holds the temperature readings. The bottom
        /// row is a two-by-two grid of time, speed, engine status and distance for
        /// CurrentChartDisplay. The whole card is hidden when IsShowInfo is false.
        /// </summary>
        private View CreateInfoFrame()
        {
            var temperatureLayout = new FlexLayout
            {
                HeightRequest = 60,
                JustifyContent = FlexJustify.SpaceAround,
                Wrap = FlexWrap.Wrap
            };
            // BindableLayout creates one view per ListTemperature item from
            // CreateTemperatureItemView. The FlexLayout spreads these views with equal space
            // around them and wraps them onto new lines when they overflow the width.
            temperatureLayout.SetBinding(BindableLayout.ItemsSourceProperty, "ListTemperature");
            BindableLayout.SetItemTemplate(temperatureLayout, new DataTemplate(CreateTemperatureItemView));

            var divider = new BoxView
            {
                BackgroundColor = Color.FromRgb(13, 45, 108),
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 2
            };
            // The divider is only 2 wide and centered in the same cell as the temperature
            // readings. It shows only when IsTowBottle is true.
            divider.SetBinding(IsVisibleProperty, "IsTowBottle");

            var details = new Grid
            {
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Time is formatted by the DateTimeConverter application resource rather than by a
            // format string.
            details.Children.Add(CreateInfoItem("ic_turnon_time_on_day.png",
                new Binding("CurrentChartDisplay.Time", converter: StaticResource<IValueConverter>("DateTimeConverter")),
                LayoutOptions.StartAndExpand), 0, 0);
            // The "0.#" format keeps at most one decimal place and drops a trailing zero, so 12.34
            // shows as "12.3 km/h" and 40 shows as "40 km/h".
            details.Children.Add(CreateInfoItem("ic_velocity.png",
                new Binding("CurrentChartDisplay.VelocityGPS", stringFormat: "{0:0.#} km/h"),
                LayoutOptions.CenterAndExpand), 1, 0);
            details.Children.Add(CreateInfoItem("ic_engine_car.png",
                new Binding("CurrentChartDisplay.MachineStatus"),
                LayoutOptions.StartAndExpand), 0, 1);

            var distanceItem = CreateInfoItem("ic_distance.png",
                new Binding("CurrentChartDisplay.Km", stringFormat: "{0:0.#} km"),
                LayoutOptions.CenterAndExpand);
            // Adds horizontal margin on each side of the distance item only, offsetting it within
            // its cell compared with the speed item above it.
            distanceItem.Margin = new Thickness(10, 0);
            details.Children.Add(distanceItem, 1, 1);

            var infoGrid = new Grid
            {
                Padding = new Thickness(10, 0, 10, 15),
                RowSpacing = 20,
                VerticalOptions = LayoutOptions.End,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            // The temperature readings and the divider share row 0 across both columns. The
            // divider is added later, so it is drawn over the readings.
            infoGrid.Children.Add(temperatureLayout, 0, 0);
            Grid.SetColumnSpan(temperatureLayout, 2);
            infoGrid.Children.Add(divider, 0, 0);
            Grid.SetColumnSpan(divider, 2);
            infoGrid.Children.Add(details, 0, 1);
            Grid.SetColumnSpan(details, 2);

            var infoFrame = new Frame
            {
                Margin = new Thickness(10),
                Padding = new Thickness(10),
                BackgroundColor = Color.FromRgb(215, 245, 255),
                CornerRadius = 5,
                HasShadow = false,
                Content = infoGrid
            };
            infoFrame.SetBinding(IsVisibleProperty, "IsShowInfo");
            return infoFrame;
        }

        /// <summary>
        /// Builds one icon-plus-value row. The caller supplies the binding, so each item chooses
        /// its own path, converter or format. horizontalOptions sets where the pair sits within its
        /// grid cell.
        /// </summary>
        private static StackLayout CreateInfoItem(string iconSource, Binding valueBinding, LayoutOptions horizontalOptions)
        {
            var icon = new IconView
            {
                Foreground = StaticResource<Color>("PrimaryColor"),
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                Source = iconSource,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };

            var value = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                TextColor = StaticResource<Color>("PrimaryColor"),
                VerticalOptions = LayoutOptions.Center
            };
            value.SetBinding(Label.TextProperty, valueBinding);

            return new StackLayout
            {
                HorizontalOptions = horizontalOptions,
                Orientation = StackOrientation.Horizontal,
                Children = { icon, value }
            };
        }

        /// <summary>
        /// Creates the chart and keeps it in the Chart field. The series come entirely from the
        /// view model's ChartSeries. This method sets the axes, trackball and legend.
        /// </summary>
        private View CreateChart()
        {
            Chart = new SfChart { HeightRequest = 300 };
            Chart.SetBinding(SfChart.SeriesProperty, "ChartSeries");

            // Turns the chart's TrackballCreated event into TrackballCreatedCommand. The converter
            // turns the event args into the value the command receives.
            var trackballCreated = new EventToCommandBehavior
            {
                EventName = "TrackballCreated",
                EventArgsConverter = new ChartTrackballCreatedEventArgsConverter()
            };
            trackballCreated.SetBinding(EventToCommandBehavior.CommandProperty, "TrackballCreatedCommand");
            Chart.Behaviors.Add(trackballCreated);

            var trackballLine = new ChartLineStyle { StrokeWidth = 2 };
            trackballLine.SetDynamicResource(ChartLineStyle.StrokeColorProperty, "PrimaryColor");

            // The trackball is stored in a field because SetBindingColor later fills its header
            // and info list. TouchMove shows it while the finger drags across the chart.
            trackball = new ChartTrackballBehaviorExt
            {
                ActivationMode = ChartTrackballActivationMode.TouchMove,
                ShowLabel = true,
                ShowLine = true,
                LineStyle = trackballLine
            };
            Chart.ChartBehaviors.Add(trackball);

            // Time axis labeled every 2 hours. The format "H'h'" prints the 24-hour value followed
            // by a literal h, so 14:00 becomes "14h" and 09:00 becomes "9h".
            Chart.PrimaryAxis = new DateTimeAxis
            {
                Interval = 2,
                IntervalType = DateTimeIntervalType.Hours,
                LabelStyle = new ChartAxisLabelStyle { LabelFormat = "H'h'" }
            };

            // The temperature scale is fixed from -30 to 50 in steps of 5, giving 17 gridlines,
            // and is drawn on the opposite side of the chart. A value of 25 is labeled "25°C".
            var temperatureAxis = new NumericalAxis
            {
                Interval = 5,
                Maximum = 50,
                Minimum = -30,
                OpposedPosition = true,
                LabelStyle = new ChartAxisLabelStyle { LabelFormat = "##.##°C" }
            };
            // A 0.5-wide band starting at 0 marks the freezing point across the plot.
            temperatureAxis.StripLines.Add(new NumericalStripLine
            {
                Width = 0.5,
                FillColor = Color.FromRgb(244, 199, 98),
                Start = 0
            });
            Chart.SecondaryAxis = temperatureAxis;

            // Tapping a legend item hides or shows its series, because ToggleSeriesVisibility is
            // on.
            chartLegend = new ChartLegend
            {
                DockPosition = LegendPlacement.Bottom,
                IconHeight = 14,
                IconWidth = 14,
                ToggleSeriesVisibility = true,
                LabelStyle = new ChartLegendLabelStyle { Margin = new Thickness(5) }
            };
            Chart.Legend = chartLegend;

            return Chart;
        }

        /// <summary>
        /// Horizontal radio group that switches the chart style, stored in the radioGroup field.
        /// The zone (spline area) option starts out checked.
        /// </summary>
        private View CreateChartTypeGroup()
        {
            radioGroup = new SfRadioGroup
            {
                Margin = new Thickness(10),
                Orientation = StackOrientation.Horizontal
            };
            radioGroup.Children.Add(CreateChartTypeButton("ReportTemperature_Label_Chart_Zone", "SplineAreaCommand", true));
            radioGroup.Children.Add(CreateChartTypeButton("ReportTemperature_Label_Chart_Line", "SplineCommand", false));
            return radioGroup;
        }

        private static SfRadioButton CreateChartTypeButton(string textKey, string commandPath, bool isChecked)
        {
            var button = new SfRadioButton
            {
                CheckedColor = Color.FromRgb(45, 108, 202),
                Text = textKey.Translate()
            };
            // IsChecked is set before the StateChanged behavior is attached below, so the initial
            // selection does not run the bound command.
            if (isChecked)
            {
                button.IsChecked = true;
            }

            // Forwards the button's StateChanged event to the command named by commandPath. The
            // converter turns the event args into the command's parameter, so the command works
            // from that value rather than from the raw event args.
            var stateChanged = new EventToCommandBehavior
            {
                EventName = "StateChanged",
                EventArgsConverter = new StateChangedEventArgsConverter()
            };
            stateChanged.SetBinding(EventToCommandBehavior.CommandProperty, commandPath);
            button.Behaviors.Add(stateChanged);

            return button;
        }

        /// <summary>
        /// Creates a tap recognizer whose command is resolved by binding path on the element's
        /// binding context.
        /// </summary>
        private static TapGestureRecognizer CreateTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        /// <summary>
        /// Reads Application.Current.Resources directly by indexer, ignoring page-level resources.
        /// A missing key or a value of another type throws during page construction. The value is
        /// read once, so later theme changes to that key are not picked up.
        /// </summary>
        private static T StaticResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Fills the trackball for the current display point. The header gets the point's time. The
        /// three info rows (distance, velocity, engine status) are appended in that order, and the
        /// list is not cleared here.
        /// </summary>
        private void SetBindingColor()
        {
            trackball.Header = TemperatureChartViewModel.Instance.CurrentChartDisplay.Time;

            // The interpolated format works like the info card: Km 5.24 gives "5.2 km". If
            // CurrentChartDisplay is null the hole is empty, leaving " km".
            var differenceKmTrackball = new TrackballInfo()
            {
                Label = "ReportTemperature_Label_Chart_Km".Translate(),
                LineColor = Color.FromRgb(119, 130, 143), // "#77828F",
                Valuey = $"{TemperatureChartViewModel.Instance.CurrentChartDisplay?.Km:0.#} km",
            };

            // Uses the same "0.#" format as the info card's speed, so 40.0 shows as "40 km/h".
            var userStatusOnTipTrackball = new TrackballInfo()
            {
                Label = "ReportTemperature_Label_Chart_DriveTemperature".Translate(),
                LineColor = Color.FromRgb(0, 135, 237), // "#0087ED",
                Valuey = $"{TemperatureChartViewModel.Instance.CurrentChartDisplay?.VelocityGPS:0.#} km/h",
            };

            var machineStatusOnTipTrackball = new TrackballInfo()
            {
                Label = "ReportTemperature_Label_Chart_EngineSpeed".Translate(),
                LineColor = Color.FromRgb(76, 76, 76), // "#4C4C4C",
                Valuey = TemperatureChartViewModel.Instance.CurrentChartDisplay?.MachineStatus,
            };

            // Appending fixes the order in which the trackball label lists the rows: distance,
            // then velocity, then engine status.
            trackball.TrackballInfoList.Add(differenceKmTrackball);
            trackball.TrackballInfoList.Add(userStatusOnTipTrackball);
            trackball.TrackballInfoList.Add(machineStatusOnTipTrackball);
        }
    }
}
