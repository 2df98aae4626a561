// Stand-in for Syncfusion.SfChart.XForms (not served by any registry here): the chart enums, with the
// values the app uses.
namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// Each enum holds only part of the library's members, so any other member name will not
    /// compile against this stub.
    /// </summary>
    public enum AxisElementPosition
    {
        Inside,
        Outside
    }

    public enum AxisLabelsIntersectAction
    {
        None,
        Hide
    }

    public enum ChartAxisLabelAlignment
    {
        Start,
        Center
    }

    public enum ChartColorPalette
    {
        Metro,
        Custom
    }

    public enum ChartLegendIcon
    {
        SeriesType
    }

    public enum ChartTrackballActivationMode
    {
        LongPress,
        TouchMove
    }

    public enum DateTimeIntervalType
    {
        Auto,
        Seconds,
        Hours
    }

    public enum DateTimeRangePadding
    {
        Auto,
        None
    }

    public enum EdgeLabelsDrawingMode
    {
        Center,
        Shift,
        Hide
    }

    public enum LabelPlacement
    {
        BetweenTicks,
        OnTicks
    }

    public enum LegendPlacement
    {
        Top,
        Bottom
    }

    public enum PolarRadarSeriesDrawType
    {
        Line,
        Area
    }

    public enum SplineType
    {
        Natural,
        Monotonic,
        Cardinal
    }

    public enum ZoomMode
    {
        XY,
        Y
    }
}
