/*
 * Backs a map picker. The view reports each camera stop through CameraIdledCommand, which stores
 * the camera's center and zoom, and the select command returns that stored center as the chosen
 * location. ComboboxType is read on initialization and echoed back. The user's bookmarks load in
 * the background and are used only to set the IsBookmarkLocation flag. The result is sent with
 * GoBackToRootAsync, so navigation returns to the root of the stack rather than one page back.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms.GoogleMaps;
using System.Collections.Generic;
using System.Linq;

namespace BriviRel.Core.ViewModels
{
    public class SelectOnMapLocationViewModel : ViewModelBase
    {
        #region Private Variables
        private readonly IDirectionService _directionService;
        /// <summary>
        /// Last center and zoom reported by a camera idle event; all three stay 0 until the first
        /// event arrives, so selecting before then returns latitude 0 and longitude 0.
        /// </summary>
        private double zoomLevel;
        private float latitude;
        private float longitude;
        /// <summary>
        /// Stays 0 when the caller passes no ComboboxType, and is sent back unchanged with the
        /// result.
        /// </summary>
        private int ComboboxType;
        private VehicleAddress SelectedLocation = new VehicleAddress();
        /// <summary>
        /// Empty until the background load completes; a check made earlier finds no bookmark and
        /// yields false.
        /// </summary>
        private List<BookmarkLocationResponse> ListBookmarkLocations = new List<BookmarkLocationResponse>();
        #endregion

        #region Constructor
        public SelectOnMapLocationViewModel(INavigationService navigationService, IDirectionService directionService)
            : base(navigationService)
        {
            SelectOnMapLocationCommand = new DelegateCommand(SelectOnMapLocation);
            _directionService = directionService;
            CameraIdledCommand = new DelegateCommand<CameraIdledEventArgs>(UpdateMapInfo);
        }
        #endregion

        #region Methods
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.ContainsKey((nameof(ComboboxType))))
            {
                var data = parameters.GetValue<int>(nameof(ComboboxType));
                ComboboxType = data;
            }

            GetListBookmarkLocations();
        }

        private void GetListBookmarkLocations()
        {
            RunOnBackground(async () => await _directionService.GetListBookmarkLocation(UserInfo.UserId), (response) =>
            {
                ListBookmarkLocations = response;
            });
        }
        #endregion

        #region Properties
        public double ZoomLevel
        {
            get => zoomLevel;
            set => SetProperty(ref zoomLevel, value);
        }

        public float Latitude
        {
            get => latitude;
            set => SetProperty(ref latitude, value);
        }

        public float Longitude
        {
            get => longitude;
            set => SetProperty(ref longitude, value);
        }
        #endregion

        #region Commands
        public DelegateCommand SelectOnMapLocationCommand { get; set; }
        public DelegateCommand<CameraIdledEventArgs> CameraIdledCommand { get; private set; }
        /// <summary>
        /// Ignores a null event or position, keeping the previous values; otherwise it stores the
        /// camera target, which is the map center, not a tapped point.
        /// </summary>
        private void UpdateMapInfo(CameraIdledEventArgs args)
        {
            if (args != null && args.Position != null)
            {
                Latitude = (float)args.Position.Target.Latitude;
                Longitude = (float)args.Position.Target.Longitude;
                ZoomLevel = args.Position.Zoom;
            }
        }
        private void SelectOnMapLocation()
        {
            SafeExecute(async () =>
            {
                // No Address is set, so only coordinates reach the receiving page.
                SelectedLocation = new VehicleAddress
                {
                    Lat = Latitude,
                    Lng = Longitude,
                };

                // Compares against the float values, so a bookmark matches only if its stored
                // coordinates exactly equal the float-narrowed map center.
                var check = ListBookmarkLocations.Any(x => x.Latitude == SelectedLocation.Lat && x.Longtitude == SelectedLocation.Lng);

                NavigationParameters param = new NavigationParameters
                {
                    { "Location", SelectedLocation },
                    { "ComboboxType", ComboboxType },
                    { "IsBookmarkLocation",check},
                };
                await NavigationService.GoBackToRootAsync(param);
            });
        }
        #endregion
    }
}
