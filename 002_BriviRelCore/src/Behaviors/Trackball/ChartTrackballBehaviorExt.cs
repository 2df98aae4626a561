using Syncfusion.SfChart.XForms;

namespace BriviRel.Core.Behaviors.Trackball
{
    /// <summary>The app's chart trackball: the chart's own, which a view may show at a point (Show) without a touch.</summary>
    public class ChartTrackballBehaviorExt : ChartTrackballBehavior
    {
    }
}
