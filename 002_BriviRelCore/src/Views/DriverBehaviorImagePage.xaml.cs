/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Entities;
using BriviRel.Core.Resources;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverBehaviorImagePage : ContentPage
    {
        public DriverBehaviorImagePage()
        {
            // Builds the XAML-defined content; named elements are null until this call returns.
            InitializeComponent();
        }
    }
}
