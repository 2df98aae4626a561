// Stand-in for Syncfusion.SfChart.XForms (not served by any registry here): chart axes holding their
// range, interval and styles as bindable values. A NumericalAxis with a known range works out its
// labels (Minimum to Maximum by Interval, formatted with LabelStyle.LabelFormat) once it is on a
// chart and whenever its range changes, raising LabelCreated for each so handlers can change the text.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// Axes here make no labels from data: unlike Syncfusion's chart, which works out a range and
    /// labels from the series when none is set, a NumericalAxis gives labels only when both Minimum
    /// and Maximum are set, and CategoryAxis and DateTimeAxis give none. Nothing is drawn, so the
    /// visibility, position, grid-line, tick and rotation settings are stored but change nothing.
    /// </summary>
    public abstract class ChartAxis : Element
    {
        public static readonly BindableProperty LabelStyleProperty =
            BindableProperty.Create(nameof(LabelStyle), typeof(ChartAxisLabelStyle), typeof(ChartAxis), null,
                propertyChanged: OnLabelStyleChanged,
                defaultValueCreator: bindable => ChartParts.Attach(bindable, new ChartAxisLabelStyle()));

        public static readonly BindableProperty MajorGridLineStyleProperty =
            BindableProperty.Create(nameof(MajorGridLineStyle), typeof(ChartLineStyle), typeof(ChartAxis), null,
                propertyChanged: ChartParts.Adopt,
                defaultValueCreator: bindable => ChartParts.Attach(bindable, new ChartLineStyle()));

        public static readonly BindableProperty MajorTickStyleProperty =
            BindableProperty.Create(nameof(MajorTickStyle), typeof(ChartAxisTickStyle), typeof(ChartAxis), null,
                propertyChanged: ChartParts.Adopt,
                defaultValueCreator: bindable => ChartParts.Attach(bindable, new ChartAxisTickStyle()));

        public static readonly BindableProperty AxisLineStyleProperty =
            BindableProperty.Create(nameof(AxisLineStyle), typeof(ChartLineStyle), typeof(ChartAxis), null,
                propertyChanged: ChartParts.Adopt,
                defaultValueCreator: bindable => ChartParts.Attach(bindable, new ChartLineStyle()));

        public static readonly BindableProperty ShowMajorGridLinesProperty =
            BindableProperty.Create(nameof(ShowMajorGridLines), typeof(bool), typeof(ChartAxis), true);

        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(ChartAxis), true);

        public static readonly BindableProperty OpposedPositionProperty =
            BindableProperty.Create(nameof(OpposedPosition), typeof(bool), typeof(ChartAxis), false);

        public static readonly BindableProperty EdgeLabelsDrawingModeProperty =
            BindableProperty.Create(nameof(EdgeLabelsDrawingMode), typeof(EdgeLabelsDrawingMode), typeof(ChartAxis), EdgeLabelsDrawingMode.Center);

        public static readonly BindableProperty LabelsIntersectActionProperty =
            BindableProperty.Create(nameof(LabelsIntersectAction), typeof(AxisLabelsIntersectAction), typeof(ChartAxis), AxisLabelsIntersectAction.Hide);

        public static readonly BindableProperty LabelRotationAngleProperty =
            BindableProperty.Create(nameof(LabelRotationAngle), typeof(double), typeof(ChartAxis), 0d);

        public static readonly BindableProperty TickPositionProperty =
            BindableProperty.Create(nameof(TickPosition), typeof(AxisElementPosition), typeof(ChartAxis), AxisElementPosition.Outside);

        public static readonly BindableProperty MaximumLabelsProperty =
            BindableProperty.Create(nameof(MaximumLabels), typeof(int), typeof(ChartAxis), 3);

        public ChartAxisLabelStyle LabelStyle
        {
            get { return (ChartAxisLabelStyle)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }

        public ChartLineStyle MajorGridLineStyle
        {
            get { return (ChartLineStyle)GetValue(MajorGridLineStyleProperty); }
            set { SetValue(MajorGridLineStyleProperty, value); }
        }

        public ChartAxisTickStyle MajorTickStyle
        {
            get { return (ChartAxisTickStyle)GetValue(MajorTickStyleProperty); }
            set { SetValue(MajorTickStyleProperty, value); }
        }

        public ChartLineStyle AxisLineStyle
        {
            get { return (ChartLineStyle)GetValue(AxisLineStyleProperty); }
            set { SetValue(AxisLineStyleProperty, value); }
        }

        public bool ShowMajorGridLines
        {
            get { return (bool)GetValue(ShowMajorGridLinesProperty); }
            set { SetValue(ShowMajorGridLinesProperty, value); }
        }

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        public bool OpposedPosition
        {
            get { return (bool)GetValue(OpposedPositionProperty); }
            set { SetValue(OpposedPositionProperty, value); }
        }

        public EdgeLabelsDrawingMode EdgeLabelsDrawingMode
        {
            get { return (EdgeLabelsDrawingMode)GetValue(EdgeLabelsDrawingModeProperty); }
            set { SetValue(EdgeLabelsDrawingModeProperty, value); }
        }

        public AxisLabelsIntersectAction LabelsIntersectAction
        {
            get { return (AxisLabelsIntersectAction)GetValue(LabelsIntersectActionProperty); }
            set { SetValue(LabelsIntersectActionProperty, value); }
        }

        public double LabelRotationAngle
        {
            get { return (double)GetValue(LabelRotationAngleProperty); }
            set { SetValue(LabelRotationAngleProperty, value); }
        }

        public AxisElementPosition TickPosition
        {
            get { return (AxisElementPosition)GetValue(TickPositionProperty); }
            set { SetValue(TickPositionProperty, value); }
        }

        public int MaximumLabels
        {
            get { return (int)GetValue(MaximumLabelsProperty); }
            set { SetValue(MaximumLabelsProperty, value); }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            UpdateLabels();
        }

        // Works out the axis labels when the axis is on a chart; only axes that need it override this.
        internal virtual void UpdateLabels()
        {
        }

        private static void OnLabelStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ChartParts.Adopt(bindable, oldValue, newValue);
            ((ChartAxis)bindable).UpdateLabels();
        }

        protected static void OnRangeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ChartAxis)bindable).UpdateLabels();
        }
    }

    /// <summary>
    /// ArrangeByIndex and LabelPlacement are only stored here, while the library uses them to place
    /// category labels, which this stub never makes.
    /// </summary>
    public class CategoryAxis : ChartAxis
    {
        public static readonly BindableProperty ArrangeByIndexProperty =
            BindableProperty.Create(nameof(ArrangeByIndex), typeof(bool), typeof(CategoryAxis), true);

        public static readonly BindableProperty LabelPlacementProperty =
            BindableProperty.Create(nameof(LabelPlacement), typeof(LabelPlacement), typeof(CategoryAxis), LabelPlacement.BetweenTicks);

        public bool ArrangeByIndex
        {
            get { return (bool)GetValue(ArrangeByIndexProperty); }
            set { SetValue(ArrangeByIndexProperty, value); }
        }

        public LabelPlacement LabelPlacement
        {
            get { return (LabelPlacement)GetValue(LabelPlacementProperty); }
            set { SetValue(LabelPlacementProperty, value); }
        }
    }

    public class NumericalAxis : ChartAxis
    {
        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(double?), typeof(NumericalAxis), null,
                propertyChanged: OnRangeChanged);

        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(double?), typeof(NumericalAxis), null,
                propertyChanged: OnRangeChanged);

        public static readonly BindableProperty IntervalProperty =
            BindableProperty.Create(nameof(Interval), typeof(double?), typeof(NumericalAxis), null,
                propertyChanged: OnRangeChanged);

        public NumericalAxis()
        {
            StripLines = new ObservableCollection<NumericalStripLine>();
            StripLines.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (Element line in e.NewItems)
                    {
                        line.Parent = this;
                    }
                }
            };
        }

        public event EventHandler<ChartAxisLabelEventArgs> LabelCreated;

        public double? Minimum
        {
            get { return (double?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double? Maximum
        {
            get { return (double?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double? Interval
        {
            get { return (double?)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        public ObservableCollection<NumericalStripLine> StripLines { get; }

        // Labels run from Minimum to Maximum by Interval (by a fifth of the range when no Interval is
        // set); without both ends of the range no labels are made.
        internal override void UpdateLabels()
        {
            if (!(Parent is SfChart) || Minimum == null || Maximum == null || Maximum < Minimum)
            {
                return;
            }
            var minimum = Minimum.Value;
            var maximum = Maximum.Value;
            // The library chooses an automatic interval with MaximumLabels in mind, but this stub
            // never reads MaximumLabels and takes a fifth of the range instead, so 0 to 100 gives
            // an interval of 20 and six labels: 0, 20, 40, 60, 80 and 100.
            var interval = Interval ?? (maximum - minimum) / 5;
            if (interval <= 0)
            {
                interval = 1;
            }
            var format = LabelStyle?.LabelFormat;
            var count = (int)Math.Floor((maximum - minimum) / interval + 1e-9);
            for (var i = 0; i <= count && i <= 1000; i++)
            {
                var position = minimum + i * interval;
                var label = new ChartAxisLabel(position.ToString(format, CultureInfo.CurrentCulture));
                LabelCreated?.Invoke(this, new ChartAxisLabelEventArgs(label));
            }
        }
    }

    /// <summary>
    /// Unlike the library's date axis, this one never makes labels: Minimum, Maximum, Interval,
    /// IntervalType and RangePadding are only stored, and nothing reacts when they change.
    /// </summary>
    public class DateTimeAxis : ChartAxis
    {
        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(DateTime?), typeof(DateTimeAxis), null);

        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(DateTime?), typeof(DateTimeAxis), null);

        public static readonly BindableProperty IntervalProperty =
            BindableProperty.Create(nameof(Interval), typeof(double), typeof(DateTimeAxis), double.NaN);

        public static readonly BindableProperty IntervalTypeProperty =
            BindableProperty.Create(nameof(IntervalType), typeof(DateTimeIntervalType), typeof(DateTimeAxis), DateTimeIntervalType.Auto);

        public static readonly BindableProperty RangePaddingProperty =
            BindableProperty.Create(nameof(RangePadding), typeof(DateTimeRangePadding), typeof(DateTimeAxis), DateTimeRangePadding.Auto);

        public DateTime? Minimum
        {
            get { return (DateTime?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public DateTime? Maximum
        {
            get { return (DateTime?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Interval
        {
            get { return (double)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        public DateTimeIntervalType IntervalType
        {
            get { return (DateTimeIntervalType)GetValue(IntervalTypeProperty); }
            set { SetValue(IntervalTypeProperty, value); }
        }

        public DateTimeRangePadding RangePadding
        {
            get { return (DateTimeRangePadding)GetValue(RangePaddingProperty); }
            set { SetValue(RangePaddingProperty, value); }
        }
    }

    public class ChartAxisLabel
    {
        public ChartAxisLabel(object content)
        {
            Content = content;
        }

        public object Content { get; set; }
    }

    public class ChartAxisLabelEventArgs : EventArgs
    {
        public ChartAxisLabelEventArgs(ChartAxisLabel label)
        {
            Label = label;
        }

        public ChartAxisLabel Label { get; }

        // The label text; setting it replaces the label's content.
        public string LabelContent
        {
            get { return Label.Content?.ToString(); }
            set { Label.Content = value; }
        }
    }
}
