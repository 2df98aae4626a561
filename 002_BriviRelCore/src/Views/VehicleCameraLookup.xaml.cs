/*
 * Xamarin.Forms page whose constructor does nothing but build the layout declared in its XAML.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class VehicleCameraLookup : ContentPage
    {
        #region Init

        public VehicleCameraLookup()
        {
            InitializeComponent();
        }

        #endregion
    }
}
