// Stand-in for Syncfusion.SfChart.XForms (not served by any registry here): SfChart, a view that holds
// its series (bindable collection), axes, legend, title, colour model and behaviours. Its parts get
// the chart as parent and follow its binding context, so bindings on series/axes resolve; nothing is
// drawn. TrackballCreated and SelectionChanging are raised by the trackball and by series selection.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class SfChart : View
    {
        public static readonly BindableProperty SeriesProperty =
            BindableProperty.Create(nameof(Series), typeof(ChartSeriesCollection), typeof(SfChart), null,
                propertyChanged: OnSeriesChanged,
                defaultValueCreator: bindable => ((SfChart)bindable).Watch(new ChartSeriesCollection()));

        public static readonly BindableProperty PrimaryAxisProperty =
            BindableProperty.Create(nameof(PrimaryAxis), typeof(ChartAxis), typeof(SfChart), null,
                propertyChanged: ChartParts.Adopt);

        public static readonly BindableProperty SecondaryAxisProperty =
            BindableProperty.Create(nameof(SecondaryAxis), typeof(ChartAxis), typeof(SfChart), null,
                propertyChanged: ChartParts.Adopt);

        public static readonly BindableProperty LegendProperty =
            BindableProperty.Create(nameof(Legend), typeof(ChartLegend), typeof(SfChart), null,
                propertyChanged: ChartParts.Adopt);

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(ChartTitle), typeof(SfChart), null,
                propertyChanged: ChartParts.Adopt);

        public static readonly BindableProperty ColorModelProperty =
            BindableProperty.Create(nameof(ColorModel), typeof(ChartColorModel), typeof(SfChart), null,
                propertyChanged: ChartParts.Adopt);

        public static readonly BindableProperty ChartPaddingProperty =
            BindableProperty.Create(nameof(ChartPadding), typeof(Thickness), typeof(SfChart), default(Thickness));

        public static readonly BindableProperty SideBySideSeriesPlacementProperty =
            BindableProperty.Create(nameof(SideBySideSeriesPlacement), typeof(bool), typeof(SfChart), true);

        public SfChart()
        {
            ChartBehaviors = new ChartBehaviorCollection();
            ChartBehaviors.CollectionChanged += OnPartsChanged;
        }

        public event EventHandler<ChartTrackballCreatedEventArgs> TrackballCreated;

        public event EventHandler<ChartSelectionChangingEventArgs> SelectionChanging;

        public ChartSeriesCollection Series
        {
            get { return (ChartSeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        public ChartAxis PrimaryAxis
        {
            get { return (ChartAxis)GetValue(PrimaryAxisProperty); }
            set { SetValue(PrimaryAxisProperty, value); }
        }

        public ChartAxis SecondaryAxis
        {
            get { return (ChartAxis)GetValue(SecondaryAxisProperty); }
            set { SetValue(SecondaryAxisProperty, value); }
        }

        public ChartLegend Legend
        {
            get { return (ChartLegend)GetValue(LegendProperty); }
            set { SetValue(LegendProperty, value); }
        }

        public ChartTitle Title
        {
            get { return (ChartTitle)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public ChartColorModel ColorModel
        {
            get { return (ChartColorModel)GetValue(ColorModelProperty); }
            set { SetValue(ColorModelProperty, value); }
        }

        public Thickness ChartPadding
        {
            get { return (Thickness)GetValue(ChartPaddingProperty); }
            set { SetValue(ChartPaddingProperty, value); }
        }

        public bool SideBySideSeriesPlacement
        {
            get { return (bool)GetValue(SideBySideSeriesPlacementProperty); }
            set { SetValue(SideBySideSeriesPlacementProperty, value); }
        }

        /// <summary>
        /// Behaviours added here only get the chart as their parent, and none of them responds to
        /// touch. In the real chart, behaviours such as the trackball or zooming act on gestures.
        /// </summary>
        public ChartBehaviorCollection ChartBehaviors { get; }

        internal void RaiseTrackballCreated(IList<ChartPointInfo> pointsInfo)
        {
            TrackballCreated?.Invoke(this, new ChartTrackballCreatedEventArgs(pointsInfo));
        }

        internal void RaiseSelectionChanging(int selectedDataPointIndex)
        {
            SelectionChanging?.Invoke(this, new ChartSelectionChangingEventArgs(selectedDataPointIndex));
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var part in Parts())
            {
                SetInheritedBindingContext(part, BindingContext);
            }
        }

        private IEnumerable<Element> Parts()
        {
            foreach (var series in Series)
            {
                yield return series;
            }
            foreach (var behavior in ChartBehaviors)
            {
                yield return behavior;
            }
            var singles = new Element[] { PrimaryAxis, SecondaryAxis, Legend, Title, ColorModel };
            foreach (var part in singles)
            {
                if (part != null)
                {
                    yield return part;
                }
            }
        }

        private ChartSeriesCollection Watch(ChartSeriesCollection series)
        {
            series.CollectionChanged += OnPartsChanged;
            return series;
        }

        private static void OnSeriesChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chart = (SfChart)bindable;
            if (oldValue is ChartSeriesCollection oldSeries)
            {
                oldSeries.CollectionChanged -= chart.OnPartsChanged;
                Release(chart, oldSeries);
            }
            if (newValue is ChartSeriesCollection newSeries)
            {
                chart.Watch(newSeries);
                foreach (var series in newSeries)
                {
                    series.Parent = chart;
                }
            }
        }

        private void OnPartsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                return;
            }
            if (e.OldItems != null)
            {
                Release(this, e.OldItems);
            }
            if (e.NewItems != null)
            {
                foreach (Element part in e.NewItems)
                {
                    part.Parent = this;
                }
            }
        }

        private static void Release(SfChart chart, System.Collections.IEnumerable parts)
        {
            foreach (Element part in parts)
            {
                if (part.Parent == chart)
                {
                    part.Parent = null;
                }
            }
        }
    }
}
