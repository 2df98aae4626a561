/*
 * Builds the time chart for the CameraTimeChart page: horizontal bars that span a start time and
 * an end time for each channel, drawn from two bound collections, DeviceTimes and CloudTimes, on
 * one shared time axis. Data reaches the chart through bindings. The title and both series resolve
 * against the chart's inherited BindingContext. The time axis limits read MaxTime and MinTime from
 * the page's BindingContext.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CameraTimeChart : ContentPage
    {
        private SfChart CreateTimeChart()
        {
            var chart = new SfChart
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 180,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                SideBySideSeriesPlacement = false,
                VerticalOptions = LayoutOptions.Start
            };

            var colorModel = new ChartColorModel
            {
                Palette = ChartColorPalette.Custom
            };
            // Custom palette brushes are handed out by series order, so the first series added
            // (DeviceTimes) is orange and the second (CloudTimes) is blue.
            colorModel.CustomBrushes.Add(Color.FromRgb(255, 138, 0));
            colorModel.CustomBrushes.Add(Color.FromRgb(24, 160, 251));
            chart.ColorModel = colorModel;

            var title = new ChartTitle
            {
                Margin = new Thickness(10, 3, 0, 3),
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)Application.Current.Resources["myFontLatoBold"],
                TextAlignment = TextAlignment.Start
            };
            // Dynamic resources re-read the application resource when it changes, so theme colours
            // follow without rebuilding the chart.
            title.SetDynamicResource(ChartTitle.BackgroundColorProperty, "PrimaryColor");
            title.SetBinding(ChartTitle.TextProperty, "VehiclePlate");
            title.SetDynamicResource(ChartTitle.TextColorProperty, "WhiteColor");
            chart.Title = title;

            var primaryAxis = new CategoryAxis
            {
                ArrangeByIndex = false,
                ShowMajorGridLines = true
            };
            var primaryGridLineStyle = new ChartLineStyle();
            primaryGridLineStyle.SetDynamicResource(ChartLineStyle.StrokeColorProperty, "TextPrimaryColor");
            primaryAxis.MajorGridLineStyle = primaryGridLineStyle;
            var primaryLabelStyle = new ChartAxisLabelStyle
            {
                FontSize = 12
            };
            primaryLabelStyle.SetDynamicResource(ChartLabelStyle.TextColorProperty, "PrimaryColor");
            primaryAxis.LabelStyle = primaryLabelStyle;
            chart.PrimaryAxis = primaryAxis;

            var secondaryAxis = new DateTimeAxis
            {
                Interval = 6,
                IntervalType = DateTimeIntervalType.Hours
            };
            // The source is the page itself, so the limits come from the page's BindingContext
            // whatever context the chart inherits.
            secondaryAxis.SetBinding(DateTimeAxis.MaximumProperty, new Binding("BindingContext.MaxTime", source: this));
            secondaryAxis.SetBinding(DateTimeAxis.MinimumProperty, new Binding("BindingContext.MinTime", source: this));
            // No padding keeps the axis exactly at MinTime to MaxTime, so 6‑hour ticks read 00h,
            // 06h, 12h, 18h.
            secondaryAxis.RangePadding = DateTimeRangePadding.None;
            secondaryAxis.ShowMajorGridLines = true;
            var secondaryGridLineStyle = new ChartLineStyle();
            secondaryGridLineStyle.SetDynamicResource(ChartLineStyle.StrokeColorProperty, "TextPrimaryColor");
            secondaryAxis.MajorGridLineStyle = secondaryGridLineStyle;
            var secondaryLabelStyle = new ChartAxisLabelStyle
            {
                FontSize = 12,
                LabelFormat = "HH'h'"
            };
            secondaryLabelStyle.SetDynamicResource(ChartLabelStyle.TextColorProperty, "TextPrimaryColor");
            secondaryAxis.LabelStyle = secondaryLabelStyle;
            chart.SecondaryAxis = secondaryAxis;

            chart.Series.Add(CreateTimeSeries("DeviceTimes"));
            chart.Series.Add(CreateTimeSeries("CloudTimes"));

            return chart;
        }

        private static RangeColumnSeries CreateTimeSeries(string itemsPath)
        {
            // Width 0.3 takes 30% of each category slot. Transposing puts channels on the vertical
            // axis and time on the horizontal one.
            var series = new RangeColumnSeries
            {
                Width = 0.3,
                High = "EndTime",
                IsTransposed = true
            };
            // The path is relative to the chart's BindingContext, which is also where VehiclePlate
            // is looked up.
            series.SetBinding(ChartSeries.ItemsSourceProperty, itemsPath);
            series.Low = "StartTime";
            series.XBindingPath = "ChannelName";
            return series;
        }
    }
}
