using Sharpnado.MaterialFrame;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// The names InitializeComponent fills and the loaders of the image list's templates, which build
    /// the cards with GenDataTemplate and the spinner with CreateLoadMoreTemplate.
    /// </summary>
    public partial class ListCameraVehicle
    {
        private ListCameraVehicle @this;

        private Frame pkTimeFrom;

        private Frame pkTimeTo;

        private Frame dpkDaybefore;

        private Frame cbVehicle;

        private MaterialFrame btnSearch;

        private SfListView listView;

        /// <summary>Loads an image's card; the card's time reads the app's TimeConverter among the page's resources.</summary>
        private sealed class ItemTemplateLoader
        {
            public object[] parentValues;

            public ListCameraVehicle root;

            public object LoadDataTemplate()
            {
                if (!root.Resources.ContainsKey("TimeConverter"))
                {
                    root.Resources.Add("TimeConverter", Application.Current.Resources["TimeConverter"]);
                }
                return root.GenDataTemplate().CreateContent();
            }
        }

        /// <summary>Loads the spinner shown while more images load.</summary>
        private sealed class LoadMoreTemplateLoader
        {
            public object[] parentValues;

            public ListCameraVehicle root;

            public object LoadDataTemplate() => root.CreateLoadMoreTemplate().CreateContent();
        }
    }
}
