/*
 * Keeps the Android soft keyboard panning the window only while this page is visible, and switches
 * back to resizing when the page leaves.
 */
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReplaceOrderPage : ContentPage
    {
        public ReplaceOrderPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is an app-wide setting: the window shifts up over the keyboard instead of
            // shrinking the layout.
            PrismApplicationBase.Current
        .On<Xamarin.Forms.PlatformConfiguration.Android>()
        .UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Without this, pan mode would carry over to pages shown later.
            PrismApplicationBase.Current
        .On<Xamarin.Forms.PlatformConfiguration.Android>()
        .UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }
    }
}
