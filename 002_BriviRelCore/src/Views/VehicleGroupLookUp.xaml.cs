/*
 * Xamarin.Forms page whose controls are built from its XAML markup.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class VehicleGroupLookUp : ContentPage
    {
        public VehicleGroupLookUp()
        {
            // Must run first; named XAML elements are unset until it does.
            InitializeComponent();
        }
    }
}
