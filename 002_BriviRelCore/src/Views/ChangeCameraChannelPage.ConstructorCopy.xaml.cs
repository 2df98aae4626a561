/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeCameraChannelPage : ContentPage
    {
        public ChangeCameraChannelPage()
        {
            // Builds the XAML-declared elements, so it must run before any named control is used.
            InitializeComponent();
        }
    }
}
