/*
 * Page code-behind that labels its select-all control from resources and passes taps on it to the
 * bound view model.
 */
#region Using Directives

using System;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleLookUp : ContentPage
    {
        public VehicleLookUp()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates selectedAll.
            selectedAll.Text = MobileResource.Common_Label_All;
        }

        /// <summary>
        /// Requires BindingContext to be a VehicleLookUpViewModel; otherwise the cast throws.
        /// </summary>
        void TapSelectedAllVehicle(object sender, EventArgs e)
        {
            ((VehicleLookUpViewModel)BindingContext).TapSelectedAllVehicle();
        }
    }
}
