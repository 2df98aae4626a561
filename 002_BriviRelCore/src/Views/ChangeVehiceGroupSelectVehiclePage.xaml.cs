/*
 * On Android, switches the app-wide soft keyboard mode to pan while this page is shown and sets it
 * to resize when the page leaves.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeVehiceGroupSelectVehiclePage : ContentPage
    {
        public ChangeVehiceGroupSelectVehiclePage()
		{
            InitializeComponent();
        }
        /// <summary>
        /// Pan moves the window so the focused field stays visible, instead of shrinking the
        /// layout.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((App)App.Current).On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
        }

        /// <summary>
        /// Without this reset, pan mode would stay in effect for every page shown afterwards.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ((App)App.Current).On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }
    }
}
