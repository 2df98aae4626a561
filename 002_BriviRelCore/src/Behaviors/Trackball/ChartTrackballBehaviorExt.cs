using System.Collections.ObjectModel;
using BriviRel.Core.Models.Trackball;
using Syncfusion.SfChart.XForms;

namespace BriviRel.Core.Behaviors.Trackball
{
    /// <summary>The chart's trackball with a header (the time) and lines of other values shown under the points.</summary>
    public class ChartTrackballBehaviorExt : ChartTrackballBehavior
    {
        public object Header { get; set; }

        public ObservableCollection<TrackballInfo> TrackballInfoList { get; } = new ObservableCollection<TrackballInfo>();
    }
}
