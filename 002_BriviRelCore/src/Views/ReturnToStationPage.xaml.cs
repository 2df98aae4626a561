/*
 * Code-behind for a XAML page that makes the Android soft keyboard pan the window while the page
 * is shown, then switches it to resize when the page goes away.
 */
namespace BriviRel.Core.Views
{
    using Prism;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReturnToStationPage : ContentPage
    {
        public ReturnToStationPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The mode is set on the whole application, not on this page, so it stays in effect
            // until OnDisappearing changes it.
            PrismApplicationBase.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Sets resize mode outright rather than restoring whatever mode was active before this
            // page appeared.
            PrismApplicationBase.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }
    }
}
