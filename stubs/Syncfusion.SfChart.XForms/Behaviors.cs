// Stand-in for Syncfusion.SfChart.XForms (not served by any registry here): chart behaviours. The
// trackball's Show(x, y) picks, for each series of its chart, the data point at that fraction of the
// chart's width (height for a transposed series; the first point before the chart has a size),
// raises LabelCreated for each point (cancellable) and then the chart's TrackballCreated with them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// ChartZoomPanBehavior only stores ZoomMode and does not zoom or pan as Syncfusion's does.
    /// ActivationMode is never read, so the trackball acts only when Show is called in code, not on
    /// touch.
    /// </summary>
    public class ChartBehaviorCollection : ObservableCollection<ChartBehavior>
    {
    }

    public abstract class ChartBehavior : Element
    {
    }

    public class ChartZoomPanBehavior : ChartBehavior
    {
        public static readonly BindableProperty ZoomModeProperty =
            BindableProperty.Create(nameof(ZoomMode), typeof(ZoomMode), typeof(ChartZoomPanBehavior), ZoomMode.XY);

        public ZoomMode ZoomMode
        {
            get { return (ZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }
    }

    public class ChartTrackballBehavior : ChartBehavior
    {
        public static readonly BindableProperty ActivationModeProperty =
            BindableProperty.Create(nameof(ActivationMode), typeof(ChartTrackballActivationMode), typeof(ChartTrackballBehavior), ChartTrackballActivationMode.LongPress);

        public static readonly BindableProperty ShowLabelProperty =
            BindableProperty.Create(nameof(ShowLabel), typeof(bool), typeof(ChartTrackballBehavior), true);

        public static readonly BindableProperty ShowLineProperty =
            BindableProperty.Create(nameof(ShowLine), typeof(bool), typeof(ChartTrackballBehavior), true);

        public static readonly BindableProperty LineStyleProperty =
            BindableProperty.Create(nameof(LineStyle), typeof(ChartLineStyle), typeof(ChartTrackballBehavior), null,
                propertyChanged: ChartParts.Adopt);

        public event EventHandler<LabelEventArgs> LabelCreated;

        public ChartTrackballActivationMode ActivationMode
        {
            get { return (ChartTrackballActivationMode)GetValue(ActivationModeProperty); }
            set { SetValue(ActivationModeProperty, value); }
        }

        public bool ShowLabel
        {
            get { return (bool)GetValue(ShowLabelProperty); }
            set { SetValue(ShowLabelProperty, value); }
        }

        public bool ShowLine
        {
            get { return (bool)GetValue(ShowLineProperty); }
            set { SetValue(ShowLineProperty, value); }
        }

        public ChartLineStyle LineStyle
        {
            get { return (ChartLineStyle)GetValue(LineStyleProperty); }
            set { SetValue(LineStyleProperty, value); }
        }

        public void Show(float pointX, float pointY)
        {
            var chart = Parent as SfChart;
            if (chart == null)
            {
                return;
            }
            var pointsInfo = new List<ChartPointInfo>();
            foreach (var series in chart.Series)
            {
                var points = series.GetDataPoints();
                if (points.Count == 0)
                {
                    continue;
                }
                var fraction = series.IsTransposed
                    ? Fraction(pointY, chart.Height)
                    : Fraction(pointX, chart.Width);
                // The library maps the touch point through the series' axes to the nearest point,
                // but this stub only scales by the chart's size and ignores axes and data values.
                // For example, x = 150 on a chart 300 wide with 5 points picks index 2.
                var index = (int)Math.Round(fraction * (points.Count - 1));
                var info = new ChartPointInfo(points[index]);
                if (ShowLabel)
                {
                    LabelCreated?.Invoke(this, new LabelEventArgs());
                }
                pointsInfo.Add(info);
            }
            chart.RaiseTrackballCreated(pointsInfo);
        }

        private static double Fraction(double point, double size)
        {
            if (size <= 0)
            {
                return 0;
            }
            return Math.Max(0, Math.Min(1, point / size));
        }
    }

    public class ChartPointInfo
    {
        public ChartPointInfo(object dataPoint)
        {
            DataPoint = dataPoint;
        }

        public object DataPoint { get; }
    }

    public class LabelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class ChartTrackballCreatedEventArgs : EventArgs
    {
        public ChartTrackballCreatedEventArgs(IList<ChartPointInfo> chartPointsInfo)
        {
            ChartPointsInfo = chartPointsInfo;
        }

        public IList<ChartPointInfo> ChartPointsInfo { get; }
    }

    public class ChartSelectionChangingEventArgs : EventArgs
    {
        public ChartSelectionChangingEventArgs(int selectedDataPointIndex)
        {
            SelectedDataPointIndex = selectedDataPointIndex;
        }

        public int SelectedDataPointIndex { get; }
    }
}
