/*
 * Builds, in code, the view for one vehicle's row in a camera time chart: a header showing the
 * bound vehicle plate, a chart of time spans per channel, and a thin separator. The row's own
 * binding context supplies the plate, the chart height and two lists of time spans. The time range
 * comes from the enclosing page's binding context, so all rows share one time scale. Both range
 * column series are transposed, so each start-to-end span is drawn as a horizontal bar beside its
 * channel name.
 */
using System.Collections.Generic;
using System.Linq;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BriviRel.Core.Views
{
    public partial class CameraTimeChartPage : ContentPage
    {
        private sealed partial class ChartItemTemplate
        {
            internal object LoadDataTemplate()
            {
                // root is null when parentValues is null or holds no CameraTimeChartPage, and the
                // time axis bindings below use root as their source.
                var root = parentValues?.OfType<CameraTimeChartPage>().FirstOrDefault();

                var container = new StackLayout { Spacing = 0 };

                var header = new StackLayout { Padding = new Thickness(10, 5) };
                header.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

                var plateLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = (string)Application.Current.Resources["myFontLatoBold"],
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                plateLabel.SetBinding(Label.TextProperty, "VehiclePlate");
                plateLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                header.Children.Add(plateLabel);
                container.Children.Add(header);

                // With side-by-side placement turned off, the device bar and the cloud bar for the
                // same channel share one position instead of being drawn next to each other.
                var chart = new SfChart
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    SideBySideSeriesPlacement = false,
                    VerticalOptions = LayoutOptions.Start
                };
                chart.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
                // Each row's chart takes its height from the item's Height value, so rows with
                // different data can have different heights.
                chart.SetBinding(VisualElement.HeightRequestProperty, "Height");

                // The category axis lists the channel names. It hides its tick marks, its axis
                // line and its major grid lines, and draws its labels inside the plot area.
                var channelAxis = new CategoryAxis
                {
                    ArrangeByIndex = false,
                    EdgeLabelsDrawingMode = EdgeLabelsDrawingMode.Hide,
                    LabelRotationAngle = 0,
                    ShowMajorGridLines = false,
                    TickPosition = AxisElementPosition.Outside,
                    MajorTickStyle = new ChartAxisTickStyle { StrokeColor = Color.Transparent, StrokeWidth = 0 },
                    AxisLineStyle = new ChartLineStyle { StrokeColor = Color.Transparent, StrokeWidth = 0 }
                };

                // This stroke color follows the TextPrimaryColor resource as a dynamic resource,
                // so it updates if the resource changes.
                var gridLineStyle = new ChartLineStyle();
                ((IDynamicResourceHandler)gridLineStyle).SetDynamicResource(ChartLineStyle.StrokeColorProperty, "TextPrimaryColor");
                channelAxis.MajorGridLineStyle = gridLineStyle;

                var labelStyle = new ChartAxisLabelStyle
                {
                    Margin = new Thickness(0, 6, 0, 0),
                    BorderThickness = new Thickness(0),
                    FontSize = 14,
                    LabelAlignment = ChartAxisLabelAlignment.Center,
                    LabelsPosition = AxisElementPosition.Inside
                };
                ((IDynamicResourceHandler)labelStyle).SetDynamicResource(ChartLabelStyle.TextColorProperty, "PrimaryColor");
                channelAxis.LabelStyle = labelStyle;
                chart.PrimaryAxis = channelAxis;

                // The time axis is hidden. Its minimum and maximum are bound to the page's MinTime
                // and MaxTime. With RangePadding set to None, the axis spans exactly those bounds,
                // which keeps the bars in every row aligned.
                var timeAxis = new DateTimeAxis
                {
                    Interval = 6,
                    IntervalType = DateTimeIntervalType.Seconds,
                    IsVisible = false
                };
                timeAxis.SetBinding(DateTimeAxis.MaximumProperty, new Binding("BindingContext.MaxTime", source: root));
                timeAxis.SetBinding(DateTimeAxis.MinimumProperty, new Binding("BindingContext.MinTime", source: root));
                timeAxis.RangePadding = DateTimeRangePadding.None;
                timeAxis.ShowMajorGridLines = false;
                chart.SecondaryAxis = timeAxis;

                // Each DeviceTimes item becomes one bar in its ChannelName slot, running from
                // StartTime to EndTime. A width of 0.2 keeps the bar thin within that slot.
                var deviceSeries = new RangeColumnSeries
                {
                    Width = 0.2,
                    High = "EndTime",
                    IsTransposed = true,
                    Low = "StartTime",
                    XBindingPath = "ChannelName"
                };
                deviceSeries.SetBinding(ChartSeries.ItemsSourceProperty, "DeviceTimes");
                chart.Series.Add(deviceSeries);

                // Uses the same mapping as the device series but reads CloudTimes, and it is added
                // to the chart second.
                var cloudSeries = new RangeColumnSeries
                {
                    Width = 0.2,
                    High = "EndTime",
                    IsTransposed = true,
                    Low = "StartTime",
                    XBindingPath = "ChannelName"
                };
                cloudSeries.SetBinding(ChartSeries.ItemsSourceProperty, "CloudTimes");
                chart.Series.Add(cloudSeries);

                container.Children.Add(chart);

                var separator = new BoxView { StyleClass = new List<string> { "SlimLine" } };
                container.Children.Add(separator);

                // The finished stack is returned as object to the caller.
                return container;
            }
        }
    }
}
