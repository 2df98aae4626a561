using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>The names InitializeComponent fills and the fields of the rows' loaders.</summary>
    public partial class VideoCloudPage
    {
        private VideoCloudPage root;

        private DateTimePickerView dtStart;

        private DateTimePickerView dtEnd;

        private Entry entrySearch;

        private sealed partial class UploadVideoItemTemplate
        {
            internal VideoCloudPage root;
        }

        private sealed partial class VideoItemTemplate
        {
            internal VideoCloudPage root;
        }
    }
}
