using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeCameraChannelPage : ContentPage
    {
        public ChangeCameraChannelPage ()
        {
            // Builds the XAML-defined UI; named elements stay null until this runs.
            InitializeComponent ();
            // The rows of the channels are those ChangeCameraChannelPage.ChannelItemTemplate.xaml.cs builds,
            // bound to the setup's CameraConfig.
            listview.ItemTemplate = new DataTemplate(new ChannelItemTemplate(this).LoadDataTemplate);
        }
    }
}
