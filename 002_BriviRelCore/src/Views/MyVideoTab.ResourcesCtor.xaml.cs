/*
 * Builds the MyVideoTab page from its compiled XAML, then adds shared resource dictionaries to the
 * page's resources.
 */
using BriviRel.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyVideoTab : ContentPage
    {
        public MyVideoTab()
        {
            InitializeComponent();
            // Called after InitializeComponent, once the XAML has loaded the page's own resources.
            ResourcesManager.AddResourceDictionaries(Resources);
        }
    }
}
