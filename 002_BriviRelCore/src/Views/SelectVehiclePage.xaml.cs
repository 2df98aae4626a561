/*
 * While this page is visible, the Android soft keyboard pans the window rather than resizing it,
 * and leaving the page sets the mode to Resize. The mode is set on the whole application, not on
 * this page.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using AppApplication = Xamarin.Forms.Application;

namespace BriviRel.Core.Views
{
    public partial class SelectVehiclePage : ContentPage
    {
        public SelectVehiclePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Pan shifts the content up so the focused field stays visible, and the layout keeps
            // its size.
            AppApplication
                .Current
                .On<Android>()
                .UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This sets Resize whatever mode was in effect before this page appeared.
            AppApplication
                .Current
                .On<Android>()
                .UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }
    }
}
