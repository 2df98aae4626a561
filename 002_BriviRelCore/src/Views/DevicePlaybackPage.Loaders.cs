using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>The names InitializeComponent fills and the loader of the recording row, which the page builds (LoadDataTemplate).</summary>
    public partial class DevicePlaybackPage
    {
        private DevicePlaybackPage root;

        private DateTimePickerView dtStart;

        private DateTimePickerView dtEnd;

        private Entry entrySearch;

        private SfListView listview;

        private sealed class VideoItemTemplateLoader
        {
            internal object[] parentValues;

            internal DevicePlaybackPage root;

            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }
    }
}
