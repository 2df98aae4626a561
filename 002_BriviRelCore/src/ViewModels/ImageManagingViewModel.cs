using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Core.Extensions;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// ImageManagingPage's view model: the images the cameras took on the chosen day (today at first),
    /// of the vehicle handed in as "Vehicle" or else of the company's vehicles whose camera takes
    /// images, in the cards of Template1Image or Template4Image (ListGroup, grouped by plate there):
    /// the favourite vehicles' images first, then by private code, newest first, ten at a time with
    /// their addresses. A vehicle's star marks it as a favourite (kept by FavoritesVehicleHelper), its
    /// image icon opens its camera detail, and a tapped image opens its detail with the images of the
    /// same moment on the other channels.
    /// </summary>
    public class ImageManagingViewModel : ViewModelBase
    {
        /// <summary>The images added to the list at a time.</summary>

        private readonly IStreamCameraService streamCameraService;
        private readonly IGeocodeService geocodeService;

        private List<CameraImage> listImageOrigin = new List<CameraImage>();

        public ImageManagingViewModel(INavigationService navigationService, IStreamCameraService streamCameraService, IGeocodeService geocodeService) : base(navigationService)
        {
            this.streamCameraService = streamCameraService;
            this.geocodeService = geocodeService;
            SelectDateCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("SelectDateCalendar", new NavigationParameters
            {
                { "DataPicker", SelectedDate },
                { "PickerType", (int)ComboboxType.SelectedDate }
            })));
            TapCommandListGroup = new DelegateCommand<ItemTappedEventArgs>(TapImage);
            LoadMoreItemsCommand = new DelegateCommand<object>(_ => TryExecute(ShowNextPage), _ => ListGroup.Count < listImageOrigin.Count && !IsBusy);
            TabCommandFavorites = new DelegateCommand<object>(ChangeFavorites);
            TabCommandDetail = new DelegateCommand<object>(ViewVehicleDetail);
            ChangeTemplateCommand = new DelegateCommand(() => IsTemplate4Image = !IsTemplate4Image);
            EventAggregator.GetEvent<SelectDateEvent>().Subscribe(OnDateSelected);
        }

        public ICommand SelectDateCommand { get; }

        public ICommand TapCommandListGroup { get; }

        public DelegateCommand<object> LoadMoreItemsCommand { get; }

        public ICommand TabCommandFavorites { get; }

        public ICommand TabCommandDetail { get; }

        public ICommand ChangeTemplateCommand { get; }

        private CameraLookUpVehicleModel vehicle;
        public CameraLookUpVehicleModel Vehicle { get => vehicle; set => SetProperty(ref vehicle, value); }

        private DateTime selectedDate = DateTime.Today;
        public DateTime SelectedDate { get => selectedDate; set => SetProperty(ref selectedDate, value); }

        private ObservableCollection<CameraImage> listGroup = new ObservableCollection<CameraImage>();
        /// <summary>The images shown; the cards group them by VehiclePlate.</summary>
        public ObservableCollection<CameraImage> ListGroup { get => listGroup; set => SetProperty(ref listGroup, value); }

        private bool isTemplate4Image;
        /// <summary>The cards of two columns (Template4Image) instead of one image a row (Template1Image).</summary>
        public bool IsTemplate4Image { get => isTemplate4Image; set => SetProperty(ref isTemplate4Image, value); }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.TryGetValue("Vehicle", out CameraLookUpVehicleModel picked) && picked != null)
            {
                Vehicle = picked;
                Title = picked.PrivateCode;
            }
            GetImages();
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectDateEvent>().Unsubscribe(OnDateSelected);
            base.OnDestroy();
        }

        private void OnDateSelected(PickerDateResponse date)
        {
            if (date == null || date.PickerType != ComboboxType.SelectedDate)
            {
                return;
            }
            SelectedDate = date.Value.Date;
            GetImages();
        }

        private void GetImages()
        {
            var vehicles = Vehicle != null
                ? new List<(string VehiclePlate, string PrivateCode)> { (Vehicle.VehiclePlate, Vehicle.PrivateCode) }
                : (StaticSettings.ListVehicleOnline ?? new List<VehicleOnline>())
                    .Where(x => !x.Flags.IsHiddenAllFeature() && CheckVehcleHasImage(x.VehiclePlate))
                    .Select(x => (x.VehiclePlate, x.PrivateCode)).ToList();
            TryExecute(async () =>
            {
                var images = new List<CameraImage>();
                foreach (var item in vehicles.OrderByDescending(x => FavoritesVehicleHelper.IsFavoritesVehicleImage(x.VehiclePlate)).ThenBy(x => x.PrivateCode))
                {
                    var list = await streamCameraService.GetListImage(new CameraImageRequest
                    {
                        CompanyID = CurrentComanyID,
                        VehiclePlate = item.VehiclePlate,
                        FromDate = SelectedDate.Date,
                        ToDate = SelectedDate.Date.AddDays(1).AddSeconds(-1),
                        LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
                    }) ?? new List<CameraImage>();
                    list.ForEach(x => x.IsFavorites = FavoritesVehicleHelper.IsFavoritesVehicleImage(x.VehiclePlate));
                    images.AddRange(list);
                }
                listImageOrigin = images;
                ListGroup = new ObservableCollection<CameraImage>();
                await ShowNextPage();
            });
        }

        /// <summary>Adds the next page of the images found, with the addresses where they were taken.</summary>
        private async Task ShowNextPage()
        {
            await Camera.ListCameraVehicleViewModel.AddNextPageAsync(geocodeService, CurrentComanyID, listImageOrigin, ListGroup);
            LoadMoreItemsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>The star of a vehicle (its plate): marks its images as a favourite, or takes the mark off.</summary>
        private void ChangeFavorites(object key)
        {
            if (!(key is string plate) || string.IsNullOrEmpty(plate))
            {
                return;
            }
            FavoritesVehicleHelper.UpdateFavoritesVehicleImage(plate);
            var isFavorites = FavoritesVehicleHelper.IsFavoritesVehicleImage(plate);
            listImageOrigin.Where(x => x.VehiclePlate == plate).ToList().ForEach(x => x.IsFavorites = isFavorites);
        }

        /// <summary>The image icon of a vehicle with a camera package (its plate): its camera detail.</summary>
        private void ViewVehicleDetail(object key)
        {
            var car = StaticSettings.ListVehicleOnline?.FirstOrDefault(x => x.VehiclePlate == key as string);
            if (car == null)
            {
                return;
            }
            SafeExecute(async () => await NavigationService.NavigateAsync("VehicleDetailCameraPage", new NavigationParameters { { "CarDetail", car } }));
        }

        private void TapImage(ItemTappedEventArgs args)
        {
            if (!(args?.ItemData is CameraImage image))
            {
                return;
            }
            SafeExecute(async () => await NavigationService.NavigateAsync("ImageDetailPage", new NavigationParameters
            {
                { "ImageCamera", image },
                { "ListCameraImage", listImageOrigin.Where(x => x.VehiclePlate == image.VehiclePlate && x.Time == image.Time).ToList() }
            }));
        }
    }
}
