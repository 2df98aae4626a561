/*
 * Defers building the month view until 100 ms after the page first appears, and skips that build
 * if the page disappears before the delay ends.
 */
using Prism.Navigation;
using Syncfusion.SfBusyIndicator.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KpiDriverMonthPage : ContentPage
    {
        private bool _loadedPage;
        private bool _stopTimer;

        public KpiDriverMonthPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            if (_loadedPage)
            {
                return;
            }
            // The callback returns false, so the timer fires once; after a successful build, later
            // appearances return early.
            Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
            {
                SetContent();
                return false;
            });
        }

        protected override void OnDisappearing()
        {
            _stopTimer = true;
        }

        /// <summary>
        /// If a disappearance set _stopTimer before the timer fired, nothing is built, and the flag
        /// is reset so the next appearance tries again.
        /// </summary>
        private void SetContent()
        {
            if (!_stopTimer)
            {             
                var tripView = new KpiDriverMonthView();
                Content = tripView;
                _loadedPage = true;
            }
            _stopTimer = false;
        }
    }
}
