using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>The name InitializeComponent fills.</summary>
    public partial class ExportVideoPage
    {
        private Entry entrySearch;
    }
}
