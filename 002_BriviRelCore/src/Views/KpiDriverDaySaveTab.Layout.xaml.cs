/*
 * Builds the day view in code: date navigation bound to previous, pick and next commands, then a
 * no-data placeholder and the score, chart and table content sharing one grid row, each shown or
 * hidden by converters on KpiDriverDataByDay.
 */
using System;
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using FFImageLoading.Svg.Forms;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class KpiDriverDaySaveTab : ContentView
    {
        private SfChart chart;

        private void InitializeComponent()
        {
            var chartColors = new ChartColorCollection
            {
                Color.FromHex("#E63C2B"),
                Color.FromHex("#31CB73")
            };

            Resources = new ResourceDictionary
            {
                { "Colors", chartColors },
                { "KpiDriverRankColorConverter", new KpiDriverRankColorConverter() }
            };
            BackgroundColor = GetStaticResource<Color>("WhiteColor");

            // Date navigation
            var previousIcon = new IconView
            {
                Foreground = GetStaticResource<Color>("PrimaryColor"),
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Rotation = 90,
                Source = "ic_sortdown",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 15
            };
            var previousFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#CED6E0"),
                BorderColor = GetStaticResource<Color>("TextPlaceHolderColor"),
                CornerRadius = 20,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 40,
                Content = previousIcon
            };
            var previousTap = new TapGestureRecognizer();
            previousTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectPreviousDateCommand");
            previousFrame.GestureRecognizers.Add(previousTap);

            var dateEntry = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dateEntry.SetBinding(Entry.TextProperty, new Binding("SelectedDate", converter: GetStaticResource<IValueConverter>("DateConverter")));
            dateEntry.Effects.Add(new BorderlessEffect());

            var dateIcon = new IconView
            {
                Foreground = GetStaticResource<Color>("PrimaryColor"),
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "ic_date_range_black",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 20
            };

            var dateGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            dateGrid.Children.Add(dateEntry, 0, 0);
            dateGrid.Children.Add(dateIcon, 1, 0);

            var dateFrame = new Frame
            {
                Padding = new Thickness(10, 0),
                BorderColor = GetStaticResource<Color>("TextPlaceHolderColor"),
                CornerRadius = 20,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = dateGrid
            };
            var dateTap = new TapGestureRecognizer();
            dateTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectDateCommand");
            dateFrame.GestureRecognizers.Add(dateTap);

            var nextIcon = new IconView
            {
                Foreground = GetStaticResource<Color>("PrimaryColor"),
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Rotation = 270,
                Source = "ic_sortdown",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 15
            };
            var nextFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#CED6E0"),
                BorderColor = GetStaticResource<Color>("TextPlaceHolderColor"),
                CornerRadius = 20,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 40,
                Content = nextIcon
            };
            var nextTap = new TapGestureRecognizer();
            nextTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectNextDateCommand");
            nextFrame.GestureRecognizers.Add(nextTap);

            var dateNavigationGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dateNavigationGrid.Children.Add(previousFrame, 0, 0);
            dateNavigationGrid.Children.Add(dateFrame, 1, 0);
            dateNavigationGrid.Children.Add(nextFrame, 2, 0);

            // No data
            var noDataLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 10,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    new SvgCachedImage
                    {
                        HeightRequest = 200,
                        Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("NoItem.svg"),
                        WidthRequest = 200
                    },
                    new Label
                    {
                        Text = Translate("Common_Message_NoData"),
                        VerticalTextAlignment = TextAlignment.Center
                    }
                }
            };
            noDataLayout.SetBinding(IsVisibleProperty, new Binding("KpiDriverDataByDay", converter: GetStaticResource<IValueConverter>("IsEmptyDataConverter")));

            // Score and rank
            var totalScoreTitleLabel = new Label
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("Sum_Point_lb"),
                TextColor = GetStaticResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            var totalScoreLabel = new Label
            {
                FontSize = 48,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                StyleClass = new List<string> { "BoldText" },
                TextColor = GetStaticResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            totalScoreLabel.SetBinding(Label.TextProperty, "EvaluationTypeSave.TotalScore");

            var scoreFrame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                Background = new LinearGradientBrush
                {
                    EndPoint = new Point(1, 0),
                    GradientStops =
                    {
                        new GradientStop { Offset = 0.55f, Color = Color.FromHex("#1F8743") },
                        new GradientStop { Offset = 1f, Color = Color.FromHex("#23A156") }
                    }
                },
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Spacing = 10,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { totalScoreTitleLabel, totalScoreLabel }
                }
            };

            var totalRankTitleLabel = new Label
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("Rank_lb"),
                TextColor = GetStaticResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            var totalRankLabel = new Label
            {
                FontSize = 48,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                StyleClass = new List<string> { "BoldText" },
                TextColor = GetStaticResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            totalRankLabel.SetBinding(Label.TextProperty, "EvaluationTypeSave.TotalRank");

            var rankFrame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                Background = new LinearGradientBrush
                {
                    EndPoint = new Point(1, 0),
                    GradientStops =
                    {
                        new GradientStop { Offset = 0.55f, Color = Color.FromHex("#1F8743") },
                        new GradientStop { Offset = 1f, Color = Color.FromHex("#23A156") }
                    }
                },
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Spacing = 10,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { totalRankTitleLabel, totalRankLabel }
                }
            };

            var summaryGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            summaryGrid.Children.Add(scoreFrame, 0, 0);
            summaryGrid.Children.Add(rankFrame, 1, 0);

            // Chart
            chart = new SfChart
            {
                ChartPadding = new Thickness(0),
                HeightRequest = 350,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            chart.SetBinding(SfChart.SeriesProperty, "ChartSeriesSave");
            chart.ChartBehaviors.Add(new ChartZoomPanBehavior { ZoomMode = ZoomMode.Y });
            chart.PrimaryAxis = new CategoryAxis
            {
                EdgeLabelsDrawingMode = EdgeLabelsDrawingMode.Shift,
                LabelPlacement = LabelPlacement.OnTicks,
                LabelsIntersectAction = AxisLabelsIntersectAction.Hide,
                MaximumLabels = 10,
                LabelStyle = new ChartAxisLabelStyle
                {
                    MaxWidth = 80,
                    FontSize = 13,
                    LabelAlignment = ChartAxisLabelAlignment.Start,
                    LabelsPosition = AxisElementPosition.Outside,
                    WrappedLabelAlignment = ChartAxisLabelAlignment.Start
                }
            };

            var numericalAxis = new NumericalAxis { Interval = 1 };
            numericalAxis.LabelCreated += NumericalAxis_LabelCreated;
            numericalAxis.Maximum = 5;
            numericalAxis.Minimum = 0;
            numericalAxis.LabelStyle = new ChartAxisLabelStyle { FontSize = 13 };
            chart.SecondaryAxis = numericalAxis;

            chart.Legend = new ChartLegend
            {
                DockPosition = LegendPlacement.Bottom,
                IconHeight = 14,
                IconWidth = 14,
                ToggleSeriesVisibility = true,
                LabelStyle = new ChartLegendLabelStyle
                {
                    Margin = new Thickness(10),
                    FontSize = 13
                }
            };
            chart.ColorModel = new ChartColorModel
            {
                CustomBrushes = chartColors,
                Palette = ChartColorPalette.Custom
            };

            // Table
            var tableTitleLayout = new StackLayout
            {
                Spacing = 10,
                Children =
                {
                    new Label
                    {
                        FontSize = 16,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start,
                        StyleClass = new List<string> { "BoldText" },
                        Text = Translate("Table_lb"),
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    }
                }
            };

            var tableHeaderGrid = new Grid
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#F7F7FA"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) }
                },
                ColumnSpacing = 0
            };
            tableHeaderGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("Criteria_lb"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            }, 0, 0);
            tableHeaderGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("Point_lb"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            }, 1, 0);
            tableHeaderGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("Rank_lb"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            }, 2, 0);

            var tableTotalGrid = new Grid
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#D1CFD7"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) }
                },
                ColumnSpacing = 0
            };
            tableTotalGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                StyleClass = new List<string> { "BoldText" },
                Text = Translate("Save_Criteria_lb"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            }, 0, 0);

            var tableTotalScoreLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                StyleClass = new List<string> { "BoldText" },
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            tableTotalScoreLabel.SetBinding(Label.TextProperty, "EvaluationTypeSave.TotalScore");
            tableTotalGrid.Children.Add(tableTotalScoreLabel, 1, 0);

            var tableTotalRankLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                StyleClass = new List<string> { "BoldText" },
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            tableTotalRankLabel.SetBinding(Label.TextProperty, "EvaluationTypeSave.TotalRank");
            tableTotalGrid.Children.Add(tableTotalRankLabel, 2, 0);

            var evaluationsLayout = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#F3FBFF"),
                Spacing = 10
            };
            evaluationsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "EvaluationTypeSave.Evaluations");

            var tableGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                RowSpacing = 0
            };
            tableGrid.Children.Add(tableHeaderGrid, 0, 0);
            tableGrid.Children.Add(tableTotalGrid, 0, 1);
            tableGrid.Children.Add(evaluationsLayout, 0, 2);

            var contentLayout = new StackLayout
            {
                Spacing = 15,
                Children = { summaryGrid, chart, tableTitleLayout, tableGrid }
            };
            contentLayout.SetBinding(IsVisibleProperty, new Binding("KpiDriverDataByDay", converter: GetStaticResource<IValueConverter>("HasDataConverter")));

            var mainGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                RowSpacing = 15
            };
            mainGrid.Children.Add(dateNavigationGrid, 0, 0);
            mainGrid.Children.Add(noDataLayout, 0, 1);
            mainGrid.Children.Add(contentLayout, 0, 1);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(10),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = mainGrid
            };

            BindableLayout.SetItemTemplate(evaluationsLayout, new DataTemplate(CreateRankItemView));

            Content = scrollView;
        }

        private T GetStaticResource<T>(string key)
        {
            // Looks in the view's own Resources first, then the application's; a missing key
            // yields default(T), and a value of another type throws on the cast.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return (T)value;
            }
            return default(T);
        }

        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }
    }
}
