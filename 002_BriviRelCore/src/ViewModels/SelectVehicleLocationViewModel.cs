/*
 * Lists the vehicles online from StaticSettings and filters them by code or plate as the text
 * changes, while the user's bookmarked locations load in the background. A tap builds a
 * VehicleAddress from the vehicle's coordinates. It then returns to the root page with that
 * address, the ComboboxType this page was opened with, and whether the point matches a bookmark.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriviRel.Core.Models;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The vehicles online, searched by code or plate; the tapped one's position goes back to the
    /// root page as the "Location" of the ComboboxType received, with its bookmark flag.
    /// </summary>
    public class SelectVehicleLocationViewModel : ViewModelBase
    {
        private readonly IDirectionService _directionService;
        /// <summary>
        /// Read from the parameters in Initialize and passed back unchanged together with the
        /// location.
        /// </summary>
        private int ComboboxType;
        /// <summary>
        /// Empty until the background load finishes, so a tap before then reports
        /// IsBookmarkLocation as false.
        /// </summary>
        private List<BookmarkLocationResponse> ListBookmarkLocations = new List<BookmarkLocationResponse>();
        private List<VehicleOnline> ListVehicleLocationsOrigin = new List<VehicleOnline>();
        private ObservableCollection<VehicleOnline> listVehicleLocations = new ObservableCollection<VehicleOnline>();

        public SelectVehicleLocationViewModel(INavigationService navigationService, IDirectionService directionService) : base(navigationService)
        {
            _directionService = directionService;
            SearchCommand = new DelegateCommand<TextChangedEventArgs>(Search);
            SelectVehicleLocationCommand = new DelegateCommand<ItemTappedEventArgs>(SelectVehicleLocation);
        }

        public ObservableCollection<VehicleOnline> ListVehicleLocations
        {
            get => listVehicleLocations;
            set => SetProperty(ref listVehicleLocations, value);
        }

        public DelegateCommand<TextChangedEventArgs> SearchCommand { get; }

        public DelegateCommand<ItemTappedEventArgs> SelectVehicleLocationCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            ComboboxType = parameters.GetValue<int>("ComboboxType");
            // A null online list becomes an empty one, so the page shows no vehicles instead of
            // failing.
            ListVehicleLocationsOrigin = StaticSettings.ListVehicleOnline ?? new List<VehicleOnline>();
            ListVehicleLocations = ListVehicleLocationsOrigin.ToObservableCollection();
            RunOnBackground(async () => await _directionService.GetListBookmarkLocation(UserInfo.UserId), response => ListBookmarkLocations = response);
        }

        private void Search(TextChangedEventArgs args)
        {
            var text = args?.NewTextValue;
            // Each search filters the full origin list, and empty text shows it all again. A
            // vehicle with a null code or plate is matched only on its other field.
            ListVehicleLocations = (string.IsNullOrWhiteSpace(text)
                ? ListVehicleLocationsOrigin
                : ListVehicleLocationsOrigin.FindAll(x => (x.PrivateCode != null && x.PrivateCode.UnSignContains(text)) || (x.VehiclePlate != null && x.VehiclePlate.UnSignContains(text))))
                .ToObservableCollection();
        }

        private void SelectVehicleLocation(ItemTappedEventArgs args)
        {
            SafeExecute(async () =>
            {
                if (args?.ItemData is VehicleOnline vehicle)
                {
                    // The coordinates are cast to float here. The bookmark check below compares
                    // these float values for exact equality with each bookmark's latitude and
                    // longitude.
                    var location = new VehicleAddress { VehicleID = vehicle.VehicleId, Lat = (float)vehicle.Lat, Lng = (float)vehicle.Lng };
                    // GoBackToRootAsync returns past any pages opened in between, so the
                    // parameters reach the root page.
                    await NavigationService.GoBackToRootAsync(new NavigationParameters
                    {
                        { "Location", location },
                        { "ComboboxType", ComboboxType },
                        { "IsBookmarkLocation", ListBookmarkLocations.Any(x => x.Latitude == location.Lat && x.Longtitude == location.Lng) }
                    });
                }
            });
        }
    }
}
