/*
 * Code-behind for a Xamarin.Forms page with compiled XAML; it adds no behavior beyond loading that
 * markup.
 */
using BriviRel.Service.Service;
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using BriviRel.Core.Models.Base;
using BriviRel.Core.ViewModels.Base;
using Device = Xamarin.Forms.Device;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCloudPage : ContentPage
    {
        public VideoCloudPage()
        {
            // Builds the XAML-defined view tree; named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
