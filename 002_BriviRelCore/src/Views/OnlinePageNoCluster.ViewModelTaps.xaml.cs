/*
 * Code-behind for the online map page. It forwards taps and swipes to commands on
 * OnlinePageNoClusterViewModel. A tap in the vehicle status list selects that vehicle's map pin,
 * moves the camera to its last known position and toggles the pin's info window, using the view
 * model's VehicleSelected. When the page appears, the status list scrolls back to its selected
 * row.
 */
using System;


using BriviRel.Core.GoogleMap;
using BriviRel.Core.Models;
using BriviRel.Core.Service;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Core.Resource;
using BriviRel.Core.Pages.Direction;
using System.Linq;
using BriviRel.Service.Interface;
using Syncfusion.Data.Extensions;
using BriviRel.Core.Constant;
using BriviRel.Core.DialogView;
using BriviRel.Core.Pages.Chart;
using BriviRel.Core.Views.PartialView;
using BriviRel.Core.Extensions;
using BriviRel.Core.CustomControl.Base;
using Syncfusion.SfNumericTextBox.XForms;
using Prism.Common;
using Xamarin.Essentials;
using Sharpnado.MaterialFrame;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.ListView.XForms;
using BriviRel.Core.Helpers;
using BriviRel.Core.Events;
using BriviRel.Core.Constant.VehicleIconCore;
using BriviRel.Core.Views.PartialViewPopup;
using BriviRel.Core.Controls;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnlinePageNoCluster : ContentPage, INavigationAware, IDestructible
    {
        #region Constructor
        public OnlinePageNoCluster()
        {
            InitializeComponent();
        }
        #endregion
        #region Tapped
        /// <summary>
        /// Like the other simple handlers here, this casts ViewModel to
        /// OnlinePageNoClusterViewModel and runs a command with a null parameter, so it depends on
        /// that view model type being bound.
        /// </summary>
        async void GetMylocation(object sender, EventArgs e)
        {
            (ViewModel as OnlinePageNoClusterViewModel).BtnVectorOnlineIconsCommand.Execute(null);
        }

        async void FilterStatusCar(object sender, EventArgs e)
        {
            (ViewModel as OnlinePageNoClusterViewModel).FilterStatusCarCommand.Execute(null);
        }
        async void TappedHidenBoxStatus(object sender, System.EventArgs e)
        {
            (ViewModel as OnlinePageNoClusterViewModel).HideBoxVehicleStatusCommand.Execute(null);
        }

        async void TapStatusVehicel(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // The pin is found by matching its Label to the selected vehicle's license plate; the
            // first match is taken, or null when no pin matches.
            var unitSelectedZoom = googleMap.Pins.FirstOrDefault(x => x.Label == (ViewModel as OnlinePageNoClusterViewModel).VehicleSelected.LicensePlate);
            googleMap.SelectedPin = unitSelectedZoom;

            // The camera move and info-window toggle are passed to the Throttle extension with a
            // one-second span.
            this.Throttle(TimeSpan.FromSeconds(1), () =>
            {
                // Missing coordinates fall back to 0, so a vehicle with no last position sends the
                // camera to latitude 0, longitude 0 at zoom 15.
                var position = new Position((ViewModel as OnlinePageNoClusterViewModel).VehicleSelected.LastLatitude ?? 0, (ViewModel as OnlinePageNoClusterViewModel).VehicleSelected.LastLongitude ?? 0);
                googleMap.MoveCamera(CameraUpdateFactory.NewCamera(position, 15));

                if (googleMap.SelectedPin != null && unitSelectedZoom != null)
                {
                    // True hides the info window and anything else shows it, so repeated taps on
                    // the same vehicle alternate between the two.
                    switch (unitSelectedZoom?.IsInfoWindowShown)
                    {
                        case true:
                            unitSelectedZoom.HideInfoWindow();
                            break;
                        default:
                            unitSelectedZoom.ShowInfoWindow();
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// A swipe on the status box hides it through the same command as the tap handler above.
        /// </summary>
        async void SwipeGestureBoxStatus(object sender, SwipedEventArgs e)
        {
            (ViewModel as OnlinePageNoClusterViewModel).HideBoxVehicleStatusCommand.Execute(null);
        }

        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Uses the list's current SelectedIndex, so a previously chosen vehicle is back in
            // view when the page reappears.
            lvStatusCar.ScrollTo(lvStatusCar.SelectedIndex);
        }
    }
}
