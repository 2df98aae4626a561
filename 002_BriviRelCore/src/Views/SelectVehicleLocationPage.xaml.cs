/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in XAML.
 */
namespace BriviRel.Core.Views {
    using Xamarin.Forms;
    
    
    public partial class SelectVehicleLocationPage : Xamarin.Forms.ContentPage {
        
        public SelectVehicleLocationPage() {
            // Builds the XAML controls; must run before any of them are used.
            InitializeComponent();
        }
    }
}
