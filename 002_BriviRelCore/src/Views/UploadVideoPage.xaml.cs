using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>Uploads a span of a recording on the vehicle's device to the cloud.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadVideoPage : ContentPage
    {
        public UploadVideoPage()
        {
            InitializeComponent();
        }
    }
}
