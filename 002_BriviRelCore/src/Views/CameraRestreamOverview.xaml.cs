/*
 * Code-behind for a XAML-compiled Xamarin.Forms page; it only loads its markup.
 */
using BriviRel.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CameraRestreamOverview : ContentPage
    {
        public CameraRestreamOverview()
        {
            // Builds the controls declared in XAML; without this the page stays empty.
            InitializeComponent();
        }
    }
}
