/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
namespace BriviRel.Core.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DevicePlaybackPage : Xamarin.Forms.ContentPage
    {
        public DevicePlaybackPage()
        {
            // Builds the XAML-declared controls; must run before they are accessed.
            InitializeComponent();
        }
    }
}
