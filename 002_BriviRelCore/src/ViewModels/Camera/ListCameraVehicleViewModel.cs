/*
 * Searches a vehicle's camera images through IStreamCameraService for the chosen day between
 * TimeFrom and TimeEnd and shows them in pages. Search stores the full result in listImageOrigin
 * and resets ListCameraImage. ShowNextPage then calls AddNextPageAsync, which appends the next
 * PageSize images and fills in missing addresses through IGeocodeService, and it re-checks
 * LoadMoreItemsCommand. The vehicle arrives as a Vehicle in Initialize or as a
 * CameraLookUpVehicleModel in OnNavigatedTo, and either one starts a search.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Camera
{
    /// <summary>
    /// ListCameraVehicle's view model: the images a vehicle's camera took on a day between two times,
    /// newest first, shown a page at a time with their addresses; a tapped one opens its detail with
    /// the images of the same moment on the other channels. The vehicle comes as "Vehicle" from the
    /// vehicle popup and the viewers' popups, or is picked in VehicleCameraLookup.
    /// </summary>
    public class ListCameraVehicleViewModel : ViewModelBase
    {
        /// <summary>The images added to the list at a time.</summary>
        private const int PageSize = 10;

        private readonly IStreamCameraService streamCameraService;
        private readonly IGeocodeService geocodeService;

        /// <summary>
        /// Holds all images of the last search. ListCameraImage always holds the first N of them in
        /// the same order, which AddNextPageAsync relies on.
        /// </summary>
        private List<CameraImage> listImageOrigin = new List<CameraImage>();

        public ListCameraVehicleViewModel(INavigationService navigationService, IStreamCameraService streamCameraService, IGeocodeService geocodeService) : base(navigationService)
        {
            this.streamCameraService = streamCameraService;
            this.geocodeService = geocodeService;
            SearchCameraCommand = new DelegateCommand(Search);
            // Enabled while images remain unshown and no load is running. With 23 found, it stays
            // enabled after 10 and 20 are shown and turns off at 23.
            LoadMoreItemsCommand = new DelegateCommand<object>(_ => TryExecute(ShowNextPage), _ => ListCameraImage.Count < listImageOrigin.Count && !IsBusy);
            // The lookup answers through OnNavigatedTo with the picked vehicle.
            SelectVehicleImageCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("BaseNavigationPage/VehicleCameraLookup", null, true, true)));
            ViewCameraDetailCommand = new DelegateCommand<object>(ViewCameraDetail);
            HelpImageCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("NavigationPage/HelperPage", null, true)));
        }

        public ICommand SearchCameraCommand { get; }

        public DelegateCommand<object> LoadMoreItemsCommand { get; }

        public ICommand SelectVehicleImageCommand { get; }

        public ICommand ViewCameraDetailCommand { get; }

        public ICommand HelpImageCommand { get; }

        private CameraLookUpVehicleModel vehicleSelected;
        public CameraLookUpVehicleModel VehicleSelected
        {
            get => vehicleSelected;
            set
            {
                SetProperty(ref vehicleSelected, value);
                // IsEnableButtonExcell is computed from VehicleSelected, so its change has to be
                // raised by hand.
                RaisePropertyChanged(nameof(IsEnableButtonExcell));
            }
        }

        /// <summary>The search is offered once a vehicle is picked.</summary>
        public bool IsEnableButtonExcell => VehicleSelected != null;

        private DateTime dayBefore = DateTime.Today;
        public DateTime DayBefore { get => dayBefore; set => SetProperty(ref dayBefore, value); }

        private TimeSpan timeFrom = TimeSpan.Zero;
        public TimeSpan TimeFrom { get => timeFrom; set => SetProperty(ref timeFrom, value); }

        /// <summary>
        /// With TimeFrom at zero, this default covers the whole day.
        /// </summary>
        private TimeSpan timeEnd = new TimeSpan(23, 59, 59);
        public TimeSpan TimeEnd { get => timeEnd; set => SetProperty(ref timeEnd, value); }

        private ObservableCollection<CameraImage> listCameraImage = new ObservableCollection<CameraImage>();
        public ObservableCollection<CameraImage> ListCameraImage { get => listCameraImage; set => SetProperty(ref listCameraImage, value); }

        private int total;
        /// <summary>How many images the search found, shown or not yet.</summary>
        public int Total { get => total; set => SetProperty(ref total, value); }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Only a non-null Vehicle is turned into the lookup model. Otherwise nothing is
            // searched until a vehicle is picked.
            if (parameters.TryGetValue("Vehicle", out Vehicle vehicle) && vehicle != null)
            {
                VehicleSelected = new CameraLookUpVehicleModel { VehicleId = vehicle.VehicleId, VehiclePlate = vehicle.VehiclePlate, PrivateCode = vehicle.PrivateCode };
                Search();
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The vehicle picked in the camera lookup.
            if (parameters.TryGetValue("Vehicle", out CameraLookUpVehicleModel picked) && picked != null)
            {
                VehicleSelected = picked;
                Search();
            }
        }

        private void Search()
        {
            // Without a vehicle there is nothing to search for.
            if (VehicleSelected == null)
            {
                return;
            }
            TryExecute(async () =>
            {
                // The range is the chosen day's date plus each time, so TimeFrom 08:30 and TimeEnd
                // 17:00 give 08:30 to 17:00 of that day. A null result becomes an empty list.
                listImageOrigin = await streamCameraService.GetListImage(new CameraImageRequest
                {
                    CompanyID = CurrentComanyID,
                    VehiclePlate = VehicleSelected.VehiclePlate,
                    FromDate = DayBefore.Date.Add(TimeFrom),
                    ToDate = DayBefore.Date.Add(TimeEnd),
                    LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
                }) ?? new List<CameraImage>();
                // Total counts every image found, before any is shown.
                Total = listImageOrigin.Count;
                // A new collection drops the previous search's images, so the first page starts
                // from index 0.
                ListCameraImage = new ObservableCollection<CameraImage>();
                await ShowNextPage();
            });
        }

        private async Task ShowNextPage()
        {
            await AddNextPageAsync(geocodeService, CurrentComanyID, listImageOrigin, ListCameraImage);
            // The load-more condition depends on the counts just changed, so the view is told to
            // check it again.
            LoadMoreItemsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>Adds to the images shown the next page of those found, with the addresses where they were taken.</summary>
        internal static async Task AddNextPageAsync(IGeocodeService geocodeService, int companyId, List<CameraImage> found, ObservableCollection<CameraImage> shown)
        {
            // Caches addresses for this call only: images of one page taken at the same
            // coordinates share one geocode request.
            var addresses = new Dictionary<(double, double), string>();
            // Skip(shown.Count) picks up after the images already shown. With 10 shown of 23
            // found, it adds the 11th to the 20th, and the next call adds the last 3.
            foreach (var image in found.Skip(shown.Count).Take(PageSize).ToList())
            {
                // An image that already has an address keeps it and costs no request.
                if (image.CurrentAddress == null)
                {
                    if (!addresses.TryGetValue((image.Lat, image.Lng), out var address))
                    {
                        // Coordinates are sent in invariant culture, so the decimal separator is
                        // always a dot.
                        address = await geocodeService.GetAddressByLatLng(companyId, image.Lat.ToString(CultureInfo.InvariantCulture), image.Lng.ToString(CultureInfo.InvariantCulture));
                        addresses[(image.Lat, image.Lng)] = address;
                    }
                    image.CurrentAddress = address;
                }
                shown.Add(image);
            }
        }

        private void ViewCameraDetail(object item)
        {
            // Anything other than a CameraImage is ignored.
            if (!(item is CameraImage image))
            {
                return;
            }
            // The images sharing the tapped image's Time are passed along with it, and that list
            // includes the tapped image itself.
            SafeExecute(async () => await NavigationService.NavigateAsync("ImageDetailPage", new NavigationParameters
            {
                { "ImageCamera", image },
                { "ListCameraImage", listImageOrigin.Where(x => x.Time == image.Time).ToList() }
            }));
        }
    }
}
