/*
 * Page that switches the app's Android keyboard mode to pan while shown and sets it to resize when
 * it goes away.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeVehicleGroupSelectGroupPage : ContentPage
    {
        public ChangeVehicleGroupSelectGroupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set on each appearance; pan shifts the window so the focused field stays visible
            // above the keyboard instead of shrinking the layout.
            Prism.PrismApplicationBase.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The setting is application-wide, so it is set to Resize on leaving rather than
            // staying in pan for later pages.
            Prism.PrismApplicationBase.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }
    }
}
