// Stand-in for Syncfusion.SfChart.XForms (not served by any registry here): chart series holding their
// data (ItemsSource with X/Y binding paths) and appearance as bindable values; nothing is drawn.
// Changing SelectedDataPointIndex on a series with EnableDataPointSelection makes its chart raise
// SelectionChanging.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// Series here only store their settings: unlike the library, nothing is animated, shown in a
    /// tooltip or coloured by ColorModel. Only ItemsSource and IsTransposed are read, by the
    /// trackball, and SelectedDataPointIndex is acted on through the chart's SelectionChanging.
    /// </summary>
    public class ChartSeriesCollection : ObservableCollection<ChartSeries>
    {
    }

    public abstract class ChartSeries : Element
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries), null);

        public static readonly BindableProperty XBindingPathProperty =
            BindableProperty.Create(nameof(XBindingPath), typeof(string), typeof(ChartSeries), null);

        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(ChartSeries), null);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(ChartSeries), Color.Default);

        public static readonly BindableProperty OpacityProperty =
            BindableProperty.Create(nameof(Opacity), typeof(double), typeof(ChartSeries), 1d);

        public static readonly BindableProperty ColorModelProperty =
            BindableProperty.Create(nameof(ColorModel), typeof(ChartColorModel), typeof(ChartSeries), null,
                propertyChanged: ChartParts.Adopt);

        public static readonly BindableProperty DataMarkerProperty =
            BindableProperty.Create(nameof(DataMarker), typeof(ChartDataMarker), typeof(ChartSeries), null,
                propertyChanged: ChartParts.Adopt);

        public static readonly BindableProperty LegendIconProperty =
            BindableProperty.Create(nameof(LegendIcon), typeof(ChartLegendIcon), typeof(ChartSeries), ChartLegendIcon.SeriesType);

        public static readonly BindableProperty IsTransposedProperty =
            BindableProperty.Create(nameof(IsTransposed), typeof(bool), typeof(ChartSeries), false);

        public static readonly BindableProperty EnableAnimationProperty =
            BindableProperty.Create(nameof(EnableAnimation), typeof(bool), typeof(ChartSeries), false);

        public static readonly BindableProperty EnableTooltipProperty =
            BindableProperty.Create(nameof(EnableTooltip), typeof(bool), typeof(ChartSeries), false);

        public static readonly BindableProperty EnableDataPointSelectionProperty =
            BindableProperty.Create(nameof(EnableDataPointSelection), typeof(bool), typeof(ChartSeries), false);

        public static readonly BindableProperty SelectedDataPointIndexProperty =
            BindableProperty.Create(nameof(SelectedDataPointIndex), typeof(int), typeof(ChartSeries), -1,
                propertyChanging: OnSelectedDataPointIndexChanging);

        public static readonly BindableProperty TrackballLabelTemplateProperty =
            BindableProperty.Create(nameof(TrackballLabelTemplate), typeof(DataTemplate), typeof(ChartSeries), null);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string XBindingPath
        {
            get { return (string)GetValue(XBindingPathProperty); }
            set { SetValue(XBindingPathProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        public ChartColorModel ColorModel
        {
            get { return (ChartColorModel)GetValue(ColorModelProperty); }
            set { SetValue(ColorModelProperty, value); }
        }

        public ChartDataMarker DataMarker
        {
            get { return (ChartDataMarker)GetValue(DataMarkerProperty); }
            set { SetValue(DataMarkerProperty, value); }
        }

        public ChartLegendIcon LegendIcon
        {
            get { return (ChartLegendIcon)GetValue(LegendIconProperty); }
            set { SetValue(LegendIconProperty, value); }
        }

        public bool IsTransposed
        {
            get { return (bool)GetValue(IsTransposedProperty); }
            set { SetValue(IsTransposedProperty, value); }
        }

        public bool EnableAnimation
        {
            get { return (bool)GetValue(EnableAnimationProperty); }
            set { SetValue(EnableAnimationProperty, value); }
        }

        public bool EnableTooltip
        {
            get { return (bool)GetValue(EnableTooltipProperty); }
            set { SetValue(EnableTooltipProperty, value); }
        }

        public bool EnableDataPointSelection
        {
            get { return (bool)GetValue(EnableDataPointSelectionProperty); }
            set { SetValue(EnableDataPointSelectionProperty, value); }
        }

        public int SelectedDataPointIndex
        {
            get { return (int)GetValue(SelectedDataPointIndexProperty); }
            set { SetValue(SelectedDataPointIndexProperty, value); }
        }

        public DataTemplate TrackballLabelTemplate
        {
            get { return (DataTemplate)GetValue(TrackballLabelTemplateProperty); }
            set { SetValue(TrackballLabelTemplateProperty, value); }
        }

        // The data items of the series, in order.
        internal IList<object> GetDataPoints()
        {
            // The raw items are returned without reading XBindingPath or YBindingPath, whereas the
            // library reads each point's X and Y values through those paths.
            var points = new List<object>();
            if (ItemsSource != null)
            {
                foreach (var item in ItemsSource)
                {
                    points.Add(item);
                }
            }
            return points;
        }

        private static void OnSelectedDataPointIndexChanging(BindableObject bindable, object oldValue, object newValue)
        {
            var series = (ChartSeries)bindable;
            if (series.EnableDataPointSelection && series.Parent is SfChart chart)
            {
                chart.RaiseSelectionChanging((int)newValue);
            }
        }
    }

    public abstract class XyDataSeries : ChartSeries
    {
        public static readonly BindableProperty YBindingPathProperty =
            BindableProperty.Create(nameof(YBindingPath), typeof(string), typeof(XyDataSeries), null);

        public string YBindingPath
        {
            get { return (string)GetValue(YBindingPathProperty); }
            set { SetValue(YBindingPathProperty, value); }
        }
    }

    public class ColumnSeries : XyDataSeries
    {
        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create(nameof(Spacing), typeof(double), typeof(ColumnSeries), 0d);

        public double Spacing
        {
            get { return (double)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }
    }

    public class SplineSeries : XyDataSeries
    {
        public static readonly BindableProperty SplineTypeProperty =
            BindableProperty.Create(nameof(SplineType), typeof(SplineType), typeof(SplineSeries), SplineType.Natural);

        public SplineType SplineType
        {
            get { return (SplineType)GetValue(SplineTypeProperty); }
            set { SetValue(SplineTypeProperty, value); }
        }
    }

    public class SplineAreaSeries : XyDataSeries
    {
        public static readonly BindableProperty SplineTypeProperty =
            BindableProperty.Create(nameof(SplineType), typeof(SplineType), typeof(SplineAreaSeries), SplineType.Natural);

        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(double), typeof(SplineAreaSeries), 0d);

        public SplineType SplineType
        {
            get { return (SplineType)GetValue(SplineTypeProperty); }
            set { SetValue(SplineTypeProperty, value); }
        }

        public double StrokeWidth
        {
            get { return (double)GetValue(StrokeWidthProperty); }
            set { SetValue(StrokeWidthProperty, value); }
        }
    }

    public class RadarSeries : XyDataSeries
    {
        public static readonly BindableProperty DrawTypeProperty =
            BindableProperty.Create(nameof(DrawType), typeof(PolarRadarSeriesDrawType), typeof(RadarSeries), PolarRadarSeriesDrawType.Area);

        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(double), typeof(RadarSeries), 2d);

        public PolarRadarSeriesDrawType DrawType
        {
            get { return (PolarRadarSeriesDrawType)GetValue(DrawTypeProperty); }
            set { SetValue(DrawTypeProperty, value); }
        }

        public double StrokeWidth
        {
            get { return (double)GetValue(StrokeWidthProperty); }
            set { SetValue(StrokeWidthProperty, value); }
        }
    }

    /// <summary>
    /// High and Low are only stored, while the library reads each point's high and low values
    /// through them, which this stub never does.
    /// </summary>
    public class RangeColumnSeries : ChartSeries
    {
        public static readonly BindableProperty HighProperty =
            BindableProperty.Create(nameof(High), typeof(string), typeof(RangeColumnSeries), null);

        public static readonly BindableProperty LowProperty =
            BindableProperty.Create(nameof(Low), typeof(string), typeof(RangeColumnSeries), null);

        public static readonly BindableProperty WidthProperty =
            BindableProperty.Create(nameof(Width), typeof(double), typeof(RangeColumnSeries), 0.8);

        public string High
        {
            get { return (string)GetValue(HighProperty); }
            set { SetValue(HighProperty, value); }
        }

        public string Low
        {
            get { return (string)GetValue(LowProperty); }
            set { SetValue(LowProperty, value); }
        }

        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }
    }
}
