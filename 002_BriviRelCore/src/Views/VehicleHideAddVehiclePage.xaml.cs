/*
 * A compiled-XAML page that, while shown, sets the app-wide Android soft keyboard mode to pan, and
 * sets it back to resize when hidden.
 */
using Prism;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PlatformAndroid = Xamarin.Forms.PlatformConfiguration.Android;
using AndroidSpecific = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application;
using WindowSoftInputModeAdjust = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleHideAddVehiclePage : ContentPage
    {
        public VehicleHideAddVehiclePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The mode is set on the shared application object, so it holds for every page until
            // changed; pan moves the window up instead of shrinking it when the keyboard opens.
            AndroidSpecific.UseWindowSoftInputModeAdjust(PrismApplicationBase.Current.On<PlatformAndroid>(), WindowSoftInputModeAdjust.Pan);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Switches the shared setting back so pages shown after this one get resize behaviour
            // again.
            AndroidSpecific.UseWindowSoftInputModeAdjust(PrismApplicationBase.Current.On<PlatformAndroid>(), WindowSoftInputModeAdjust.Resize);
        }
    }
}
