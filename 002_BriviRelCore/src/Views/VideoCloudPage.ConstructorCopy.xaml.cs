/*
 * Builds the page's visual tree from its compiled XAML markup when the page is constructed.
 */
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCloudPage : ContentPage
    {
        public VideoCloudPage()
        {
            // Named elements declared in the XAML stay null until this call creates them.
            InitializeComponent();
        }
    }
}
