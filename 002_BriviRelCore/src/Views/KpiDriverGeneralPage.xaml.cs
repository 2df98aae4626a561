/*
 * Builds the page's content shortly after it first appears: OnAppearing schedules a 100 ms
 * one-shot timer calling SetContent, which installs a KpiDriverGeneralView and gives the page to
 * the bound view model, unless the page disappeared first.
 */
using GPSMobile.Core.Features;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KpiDriverGeneralPage : ContentPage
    {
        bool _loadedPage;
        bool _stopTimer;
        KpiDriverGeneralViewModel vm;
        public KpiDriverGeneralPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // Once content is built, later appearances keep it.
            if (_loadedPage)
            {
                return;
            }

            Device.StartTimer(System.TimeSpan.FromMilliseconds(100), () =>
            {
                SetContent();
                // Returning false stops the timer after one run.
                return false;
            });
        }

        protected override void OnDisappearing()
        {
            _stopTimer = true;
        }

        void SetContent()
        {
            if (!_stopTimer)
            {
                var content = new KpiDriverGeneralView
                {
                };
                Content = content;
                _loadedPage = true;
                // The cast throws unless BindingContext already holds a KpiDriverGeneralViewModel.
                vm = (KpiDriverGeneralViewModel)BindingContext;
                vm.Page = this;
            }

            // Cleared either way, so a disappearance cancels only one pending build.
            _stopTimer = false;
        }
    }
}
