/*
 * Drives a location picker page. On initialization it reads an optional ComboboxType number from
 * the navigation parameters, starts a background load of the user's bookmarked places, and fills
 * the recent list from local storage filtered by user and company. Each command then does one of
 * two things: it returns a chosen point to the previous page with GoBackAsync, passing Location,
 * ComboboxType and an IsBookmarkLocation flag, or it opens a more specific picker page and hands
 * it the same ComboboxType. The bookmark list is shared state: each flag is computed against
 * whatever has loaded when the choice is made.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BriviRel.Core.ViewModels
{
	public class SelectLocationViewModel : ViewModelBase
	{
		#region Private Variables
		private readonly IDirectionService _directionService;
        private readonly IGeocodeService _geocodeService;
        private readonly IRealmBaseService<RecentLocationRealm, RecentLocationResponse> _realmBaseService;
        /// <summary>
        /// Rebuilt on each selection and sent back as the Location parameter; every send path
        /// assigns a new instance first, so this initial empty one is never returned.
        /// </summary>
        private VehicleAddress SelectedLocation = new VehicleAddress();
		/// <summary>
		/// Passed in by the caller and echoed back unchanged on every return and every onward
		/// navigation; it stays 0 when the caller omits it.
		/// </summary>
		private int ComboboxType;
        /// <summary>
        /// Starts empty, so a bookmark check made before the background load finishes finds no
        /// match and yields false.
        /// </summary>
        private List<BookmarkLocationResponse> listBookmarkLocations = new List<BookmarkLocationResponse>();
        /// <summary>
        /// Bound list of recent places; items are appended to this same instance rather than
        /// replacing it.
        /// </summary>
        private ObservableCollection<RecentLocationResponse> listRecentLocations = new ObservableCollection<RecentLocationResponse>();

        #endregion

        #region Constructor
        public SelectLocationViewModel(INavigationService navigationService, IDirectionService directionService, IRealmBaseService<RecentLocationRealm, RecentLocationResponse> realmBaseService, IGeocodeService geocodeService)
            : base(navigationService)
        {
            SelectCurrentLocationCommand = new DelegateCommand(SelectCurrentLocation);
            SelectOnMapLocationCommand = new DelegateCommand(SelectOnMapLocation);
            SelectVehicleLocationCommand = new DelegateCommand(SelectVehicleLocation);
            SelectLandmarkLocationCommand = new DelegateCommand(SelectLandmarkLocation);
            FindLocationCommand = new DelegateCommand(FindLocation);
            SelectBookmarkLocationCommand = new DelegateCommand<object>(SelectBookmarkLocation);
            SelectRecentLocationCommand = new DelegateCommand<object>(SelectRecentLocation);
            _directionService = directionService;
            _realmBaseService = realmBaseService;
            _geocodeService = geocodeService;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The key nameof(ComboboxType) is the literal "ComboboxType" that the commands send back,
        /// so the value round-trips under one name. Bookmarks load asynchronously while recent
        /// places load synchronously, so the recent list is already filled when this method
        /// returns.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.ContainsKey((nameof(ComboboxType))))
            {
                var data = parameters.GetValue<int>(nameof(ComboboxType));
                ComboboxType = data;
            }

            GetListBookmarkLocations();
            GetListRecentLocations();
        }

        private void GetListRecentLocations()
        {
            // Keeps only rows for the signed-in user and current company, highest Id first; for
            // example, Ids 3, 9 and 5 are listed as 9, 5, 3.
            var listRecent = _realmBaseService.All()?.Where(item => item.FK_UserID == UserInfo.UserId && item.CompanyID == CurrentComanyID)?.OrderByDescending(x => x.Id)?.ToList();
            for (var i = 0; i < listRecent.Count; i++)
            {
                // Adding items one by one raises a collection change for each item on the already
                // bound collection instead of swapping the property.
                ListRecentLocations.Add(listRecent[i]);
            }
        }

        private void GetListBookmarkLocations()
        {
            // The service call runs through RunOnBackground, and the result replaces the list
            // through the setter, which raises a property change for bindings.
            RunOnBackground(async () => await _directionService.GetListBookmarkLocation(UserInfo.UserId), (response) =>
            {
                ListBookmarkLocations = response;
            });
        }
        #endregion

        #region Properties
        public List<BookmarkLocationResponse> ListBookmarkLocations
        {
            get => listBookmarkLocations;
            set => SetProperty(ref listBookmarkLocations, value);
        }

        public ObservableCollection<RecentLocationResponse> ListRecentLocations
        {
            get => listRecentLocations;
            set => SetProperty(ref listRecentLocations, value);
        }
        #endregion

        #region Commands
        public DelegateCommand SelectCurrentLocationCommand { get; set; }
        public DelegateCommand SelectOnMapLocationCommand { get; set; }
        public DelegateCommand SelectVehicleLocationCommand { get; set; }
        public DelegateCommand SelectLandmarkLocationCommand { get; set; }
        public DelegateCommand FindLocationCommand { get; set; }
        public DelegateCommand<object> SelectRecentLocationCommand { get; set; }
        public DelegateCommand<object> SelectBookmarkLocationCommand { get; set; }
        /// <summary>
        /// Returns the current GPS fix directly to the previous page; when GetGpsLocation yields
        /// null, nothing is sent and the page stays open.
        /// </summary>
        private void SelectCurrentLocation()
        {
            SafeExecute(async () =>
            {
                var currentLocation = await LocationHelper.GetGpsLocation();

                if (currentLocation != null)
                {
                    // Coordinates are narrowed to float, which keeps about seven significant
                    // digits, and no Address is set for a GPS point.
                    SelectedLocation = new VehicleAddress
                    {
                        Lat = (float)currentLocation.Latitude,
                        Lng = (float)currentLocation.Longitude,
                    };

                    // Compares bookmarks against the unrounded GPS values, not the float copies
                    // that are sent back.
                    var check = ListBookmarkLocations.Any(x => x.Latitude == currentLocation.Latitude && x.Longtitude == currentLocation.Longitude);

                    NavigationParameters param = new NavigationParameters
                    {
                        { "Location", SelectedLocation },
                        { "ComboboxType", ComboboxType },
                        { "IsBookmarkLocation",check},
                    };
                    await NavigationService.GoBackAsync(param);
                }
            });
        }

        /// <summary>
        /// The map, vehicle, landmark and search pickers all receive ComboboxType, so each can hand
        /// it back with its own result.
        /// </summary>
        private void SelectOnMapLocation()
        {
            SafeExecute(async () =>
            {
                NavigationParameters param = new NavigationParameters
                {
                    { "ComboboxType", ComboboxType },
                };

                await NavigationService.NavigateAsync(nameof(SelectOnMapLocationPage), param);
            });
        }

        private void SelectVehicleLocation()
        {
            SafeExecute(async () =>
            {
                NavigationParameters param = new NavigationParameters
                {
                    { "ComboboxType", ComboboxType },
                };
                await NavigationService.NavigateAsync(nameof(SelectVehicleLocationPage), param);
            });
        }

        private void FindLocation()
        {
            SafeExecute(async () =>
            {
                NavigationParameters param = new NavigationParameters
                {
                    { "ComboboxType", ComboboxType },
                };
                await NavigationService.NavigateAsync(nameof(FindLocationPage), param);
            });
        }

        private void SelectLandmarkLocation()
        {
            SafeExecute(async () =>
            {
                NavigationParameters param = new NavigationParameters
                {
                    { "ComboboxType", ComboboxType },
                };
                await NavigationService.NavigateAsync(nameof(SelectLandmarkLocationPage), param);
            });
        }

        /// <summary>
        /// Only a BookmarkLocationResponse argument is acted on; any other object, including null,
        /// falls through without navigating. IsBookmarkLocation is set to true without a lookup
        /// because the item came from the bookmark list itself.
        /// </summary>
        private void SelectBookmarkLocation(object obj)
        {
            SafeExecute(async () =>
            {
                if (obj is BookmarkLocationResponse location)
                {
                    if (location != null)
                    {
                        SelectedLocation = new VehicleAddress
                        {
                            Lat = (float)location.Latitude,
                            Lng = (float)location.Longtitude,
                            Address = location.AddressName
                        };
                        NavigationParameters param = new NavigationParameters
                        {
                            { "Location", SelectedLocation },
                            { "ComboboxType", ComboboxType },
                            { "IsBookmarkLocation",true},
                        };
                        await NavigationService.GoBackAsync(param);
                    }
                }
            });
        }

        /// <summary>
        /// Follows the same shape as the bookmark handler, but a recent item may or may not also be
        /// a bookmark, so the flag is looked up instead of fixed.
        /// </summary>
        private void SelectRecentLocation(object obj)
        {
            SafeExecute(async () =>
            {
                if (obj is RecentLocationResponse location)
                {
                    if (location != null)
                    {
                        SelectedLocation = new VehicleAddress
                        {
                            Lat = (float)location.Latitude,
                            Lng = (float)location.Longtitude,
                            Address = location.AddressName
                        };
                        // Recent places are flagged by comparing their stored coordinates
                        // with the bookmark list. The match must be exact.
                        var check =ListBookmarkLocations.Any(x => x.Latitude == location.Latitude && x.Longtitude == location.Longtitude);
                        NavigationParameters param = new NavigationParameters
                        {
                            { "Location", SelectedLocation },
                            { "ComboboxType", ComboboxType },
                             { "IsBookmarkLocation",check},
                        };
                        await NavigationService.GoBackAsync(param);
                    }
                }
            });
        }
        #endregion
    }
}
