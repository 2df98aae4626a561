using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>The names InitializeComponent fills and the fields of the chart row's loader.</summary>
    public partial class CameraTimeChartPage
    {
        private CameraTimeChartPage root;

        private Entry entrySearch;

        private SfListView listview;

        private sealed partial class ChartItemTemplate
        {
            internal object[] parentValues;

            internal CameraTimeChartPage root;
        }
    }
}
