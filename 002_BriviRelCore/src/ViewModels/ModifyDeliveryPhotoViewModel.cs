/*
 * Form for adding or editing one delivery-photo record: photos, vehicle, delivery location and
 * note. Initialize decides the mode: a passed model with a non-empty PK_DeliveryHistoryID fills
 * the form for editing, and any other model starts a new record. GetCurrentLocation then reads GPS
 * and sets SelectedLocation. The location can also be replaced later when a picker page returns a
 * "Location" parameter through OnNavigatedTo; in both cases the address is looked up again by
 * reverse geocoding. SaveDeliveryPhoto validates, turns local photos into base64, sends one modify
 * request, and on success goes back with "ReloadDeliveryPhoto" so the list page refreshes.
 */
using BriviRel.Entities;
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using System;
using System.Collections.Generic;
using Prism.Commands;
using Xamarin.Forms;
using Prism.Navigation;
using Xamarin.Forms.Extensions;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using System.Linq;
using System.Globalization;
using Xamarin.Essentials;

namespace BriviRel.Core.ViewModels
{
    public partial class ModifyDeliveryPhotoViewModel : ImageManagementViewModel
    {
        private readonly IDeliveryPhotoService _deliveryPhotoService;
        private readonly IMapper _mapper;
        private readonly IDirectionService _directionService;
        private readonly IGeocodeService _geocodeService;
        /// <summary>
        /// Replaced in Initialize by the model the list page passes; the default instance stays
        /// when no "DeliveryPhoto" parameter arrives.
        /// </summary>
        private DeliveryHistoryModel selectedDeliveryPhoto = new DeliveryHistoryModel();
        /// <summary>
        /// If no vehicle is found or picked, this placeholder stays and Validate decides by its
        /// VehicleId whether a vehicle still has to be chosen.
        /// </summary>
        private Vehicle selectedVehicle = new Vehicle();
        private DeliveryLocationModel selectedLocation = new DeliveryLocationModel();
        private string note;
        private bool isAtDeliveryPoint;
        /// <summary>
        /// Set only from a successful GPS reading; it stays at its default when permission is
        /// denied or no fix is returned.
        /// </summary>
        private Position CurrentLocation;

        public ModifyDeliveryPhotoViewModel(INavigationService navigationService,
            IDeliveryPhotoService deliveryPhotoService,
            IMapper mapper,
            IDirectionService directionService,
            IGeocodeService geocodeService) : base(navigationService)
        {
            _deliveryPhotoService = deliveryPhotoService;
            _mapper = mapper;
            _directionService = directionService;
            _geocodeService = geocodeService;
            SelectDeliveryOnCompanyPointCommand = new DelegateCommand(SelectDeliveryOnCompanyPoint);
            SelectDeliveryOnMapCommand = new DelegateCommand(SelectDeliveryOnMap);
            SaveDeliveryPhotoCommand = new DelegateCommand(SaveDeliveryPhoto);
        }

        #region Properties
        public DeliveryHistoryModel SelectedDeliveryPhoto
        {
            get { return selectedDeliveryPhoto; }
            set { SetProperty(ref selectedDeliveryPhoto, value); }
        }
        public Vehicle SelectedVehicle
        {
            get { return selectedVehicle; }
            set { SetProperty(ref selectedVehicle, value); }
        }
        public DeliveryLocationModel SelectedLocation
        {
            get { return selectedLocation; }
            set { SetProperty(ref selectedLocation, value); }
        }
        public string Note
        {
            get { return note; }
            set { SetProperty(ref note, value); }
        }
        public bool IsAtDeliveryPoint
        {
            get { return isAtDeliveryPoint; }
            set { SetProperty(ref isAtDeliveryPoint, value); }
        }
        public DelegateCommand SelectDeliveryOnCompanyPointCommand { get; private set; }
        public DelegateCommand SelectDeliveryOnMapCommand { get; private set; }
        public DelegateCommand SaveDeliveryPhotoCommand { get; private set; }
        #endregion
        #region Methods
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters != null)
            {
                // Both add and edit pass this key. The model's ID decides the mode and the page
                // title.
                if (parameters.ContainsKey("DeliveryPhoto")
                && parameters.TryGetValue("DeliveryPhoto", out DeliveryHistoryModel param))
                {
                    SelectedDeliveryPhoto = param;
                    if (SelectedDeliveryPhoto.PK_DeliveryHistoryID != Guid.Empty)
                    {
                        // Existing photos are server URLs; SaveDeliveryPhoto recognises them with
                        // IsValidURL and sends them back unchanged.
                        ListPhotoPath = SelectedDeliveryPhoto.ListImageUrl.ToObservableCollection();
                        // Init value
                        CurrentCountImage = ListPhotoPath.Count;
                        // The add-photo button stays visible while the count is below the maximum;
                        // for example, with a maximum of 5 and 3 stored images it shows.
                        IsShowSelectImageBtn = CurrentCountImage < MobileSettingHelper.MaxPhotoRequireForDelivery;
                        // The record's vehicle is matched against the vehicles in
                        // StaticSettings.ListVehicleOnline and copied with only ID, private code
                        // and plate.
                        var vehicle = StaticSettings.ListVehicleOnline.FirstOrDefault(x => x.VehicleId == SelectedDeliveryPhoto.FK_VehicleID);
                        if (vehicle != null)
                        {
                            SelectedVehicle = new Vehicle
                            {
                                VehicleId = vehicle.VehicleId,
                                PrivateCode = vehicle.PrivateCode,
                                VehiclePlate = vehicle.VehiclePlate
                            };
                        }
                        // Shows the saved location at once; GetCurrentLocation replaces it later
                        // with a copy that also sets IsLandmarkManagement and a radius of 100.
                        SelectedLocation = new DeliveryLocationModel
                        {
                            Lat = param.Latitude,
                            Lng = param.Longtitude,
                            PK_LandmarkID = param.FK_LandmarkID,
                            Address = param.Address
                        };
                        Note = param.Note;
                        Title = "Sửa ảnh giao hàng";
                    }
                    else
                    {
                        Title = "Thêm ảnh giao hàng";
                    }
                }
            }
            // Runs for both modes and for a missing parameter; it starts work on the main thread
            // and returns before any location is read.
            GetCurrentLocation();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A return carries either a vehicle or a location. Because of the else-if, "Vehicle"
            // wins when both keys are present.
            if (parameters != null && parameters.ContainsKey("Vehicle") && parameters.TryGetValue("Vehicle", out Vehicle vehicle))
            {
                SelectedVehicle = vehicle;
            }
            else if (parameters != null && parameters.ContainsKey("Location") && parameters.TryGetValue("Location", out DeliveryLocationModel location))
            {
                // A location picked on a picker page replaces SelectedLocation as a whole. Its
                // address is then looked up again and replaces whatever address it carried.
                SelectedLocation = location;
                CheckIsAtDeliveryPoint();
                GetAddressLocationFromLatLng();
            }
        }

        private void GetCurrentLocation()
        {
            // The permission check and GPS read are awaited inside this callback. When permission
            // is missing or GPS returns null, SelectedLocation keeps its earlier value.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                bool hasPermission = await PermissionHelper.CheckLocationPermissions();
                if (hasPermission)
                {
                    var location = await LocationHelper.GetGpsLocation();
                    if (location != null)
                    {
                        CurrentLocation = new Position(location.Latitude, location.Longitude);

                        // In edit mode the saved coordinates are kept and the GPS fix only sets
                        // CurrentLocation; in add mode the GPS fix becomes the delivery point,
                        // cast from double to float.
                        if (SelectedDeliveryPhoto.PK_DeliveryHistoryID != Guid.Empty)
                        {
                            // Trường hợp sửa
                            SelectedLocation = new DeliveryLocationModel
                            {
                                Lat = SelectedDeliveryPhoto.Latitude,
                                Lng = SelectedDeliveryPhoto.Longtitude,
                                IsLandmarkManagement = true,
                                Radius = 100,
                                PK_LandmarkID = SelectedDeliveryPhoto.FK_LandmarkID,
                                Address = SelectedDeliveryPhoto.Address
                            };
                        }
                        else
                        {
                            // Trường hợp thêm mới
                            SelectedLocation = new DeliveryLocationModel
                            {
                                Lat = (float)location.Latitude,
                                Lng = (float)location.Longitude,
                                IsLandmarkManagement = true,
                                Radius = 100
                            };
                        }

                        // Both the add branch and the edit branch reach these two calls only after
                        // CurrentLocation has been set.
                        CheckIsAtDeliveryPoint();
                        GetAddressLocationFromLatLng();
                    }
                }
            });
        }

        private void GetAddressLocationFromLatLng()
        {
            // The geocode call runs in the background. A coordinate such as 10.5f goes out as
            // "10.5" even on a device whose culture writes "10,5".
            RunOnBackground(async () =>
            {
                // Coordinates are sent as text made by ToString, using the invariant culture.
                return await _geocodeService.GetAddressByLatLng(CurrentComanyID, SelectedLocation.Lat.ToString(CultureInfo.InvariantCulture), SelectedLocation.Lng.ToString(CultureInfo.InvariantCulture));
            }, response =>
            {
                // The address is written into whatever object SelectedLocation holds when the
                // response arrives. Validate refuses to save until this address is non-empty.
                SelectedLocation.Address = response;
            });
        }

        private void SelectDeliveryOnCompanyPoint()
        {
            SafeExecute(async () =>
            {
                // The picker opens modally in its own NavigationPage; its result comes back as the
                // "Location" parameter handled in OnNavigatedTo.
                await NavigationService.NavigateAsync("NavigationPage/SelectDeliveryOnCompanyPointPage", null, useModalNavigation: true);
            });
        }

        private void SelectDeliveryOnMap()
        {
            SafeExecute(async () =>
            {
                await NavigationService.NavigateAsync("NavigationPage/SelectDeliveryOnMapPage", null, useModalNavigation: true);
            });
        }

        private bool Validate()
        {
            // The checks run in order and stop at the first failure, so only one error message
            // shows; fewer than two photos fails before vehicle or location are checked.
            if (ListPhotoPath == null || ListPhotoPath.Count < 2)
            {
                DisplayMessage.ShowMessageError($"Vui lòng chụp ít nhât {MobileSettingHelper.MinPhotoRequireForDelivery} ảnh (tối đa {MobileSettingHelper.MaxPhotoRequireForDelivery} ảnh)");
                return false;
            }
            // A VehicleId of 0 counts as no vehicle chosen.
            if (SelectedVehicle == null || SelectedVehicle.VehicleId == 0)
            {
                DisplayMessage.ShowMessageError("Vui lòng chọn phương tiện");
                return false;
            }
            // An address is required, so a location whose reverse geocoding has not yet filled it
            // in cannot be saved.
            if (SelectedLocation == null || string.IsNullOrEmpty(SelectedLocation.Address))
            {
                DisplayMessage.ShowMessageError("Vui lòng chọn địa điểm giao hàng");
                return false;
            }
            return true;
        }

        private void SaveDeliveryPhoto()
        {
            SafeExecute(async () =>
            {
                if (Validate())
                {
                    using (new HUDService())
                    {
                        // Holds one entry per photo, in the same order as ListPhotoPath; new local
                        // files become base64 and existing server images stay as URLs.
                        var tempList = new List<string>();

                        // Chuyển các ảnh mới sang chuỗi base64 để upload lên server
                        foreach (var photoPath in ListPhotoPath)
                        {
                            // Nếu là ảnh ở online về thì ko xử lý
                            if (photoPath.IsValidURL() == false)
                            {
                                // Resize hình ảnh về kích thước mong muốn và size mong muốn
                                string base64Str = photoPath.ResizeImageToBase64(1024 * 1024 * 2);
                                // Local files are resized to a size limit of 1024 * 1024 * 2 =
                                // 2,097,152 bytes before encoding.
                                tempList.Add(base64Str);
                            }
                            else
                            {
                                // URLs are sent as they are, so the server gets a list that mixes
                                // base64 images and existing URLs.
                                tempList.Add(photoPath);
                            }
                        }

                        // Guid.Empty as the ID marks a new record; any other ID updates the record
                        // being edited.
                        DeliveryModifyRequest req = new DeliveryModifyRequest
                        {
                            PK_DeliveryHistoryID = SelectedDeliveryPhoto.PK_DeliveryHistoryID != Guid.Empty ? SelectedDeliveryPhoto.PK_DeliveryHistoryID : Guid.Empty,
                            FK_VehicleID = SelectedVehicle.VehicleId,
                            FK_CompanyID = CurrentComanyID,
                            FK_LandmarkID = SelectedLocation.PK_LandmarkID,
                            Latitude = SelectedLocation.Lat,
                            Longtitude = SelectedLocation.Lng,
                            Note = Note,
                            UserID = UserInfo.UserId,
                            ListImageBase64 = tempList,
                            AppID = (int)App.AppType
                        };

                        // A false result keeps the page open with all inputs, so the user can
                        // retry.
                        bool result = await _deliveryPhotoService.ModifyDeliveryPhoto(req);
                        if (result)
                        {
                            DisplayMessage.ShowMessageSuccess("Lưu thông tin giao hàng thành công");
                            NavigationParameters param = new NavigationParameters();
                            param.Add("ReloadDeliveryPhoto", true);
                            // The "ReloadDeliveryPhoto" key makes
                            // ListDeliveryPhotoViewModel.OnNavigatedTo fetch the list again,
                            // including the saved record.
                            await NavigationService.GoBackAsync(param, useModalNavigation: false);
                        }
                        else
                        {
                            DisplayMessage.ShowMessageError("Lưu thông tin giao hàng thất bại");
                        }
                    }
                }
            });
        }
        #endregion
    }
}
