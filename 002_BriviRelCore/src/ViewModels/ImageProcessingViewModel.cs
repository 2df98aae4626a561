/*
 * Base view model for screens that attach one photo to a transport order and need a position for
 * the vehicle. Initialize takes the order passed as "LVC", starts a position lookup, and adds a
 * not-empty rule to PhotoPath. The position comes from the cached online-vehicle list, matched by
 * plate, and otherwise from the device's location. The result lands in CurrentLatVehicle and
 * CurrentLngVehicle. Photos flow from selection through LoadPhotoAsync, which copies them into the
 * cache directory, while PhotoPath, PhotoName and IsUploadImage are kept in step and delete or
 * view act on the stored path.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Navigation;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    public class ImageProcessingViewModel : ViewModelBase
    {
        /// <summary>
        /// Coordinates read by derived classes; they are null until one of the
        /// GetCurrentVehiclePosition lookups succeeds.
        /// </summary>
        protected double? CurrentLatVehicle;
        protected double? CurrentLngVehicle;

        protected readonly ITransportOrderService _transportOrderService;
        private TransportOrderResponse _lvc;
        public TransportOrderResponse LVC
        {
            get => _lvc;
            set
            {
                SetProperty(ref _lvc, value);
            }
        }

        private bool _isHaveGeoLocation;
        /// <summary>
        /// Set to true by either lookup path and never reset to false here, so it reports that a
        /// position was found at some point.
        /// </summary>
        public bool IsHaveGeoLocation
        {
            get => _isHaveGeoLocation;
            set
            {
                SetProperty(ref _isHaveGeoLocation, value);
            }
        }

        public ImageProcessingViewModel(INavigationService navigationService, ITransportOrderService transportOrderService) : base(navigationService)
        {
            _transportOrderService = transportOrderService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The position lookup starts only when an order is passed, but the photo rule below is
            // added on every call.
            if (parameters.TryGetValue<TransportOrderResponse>("LVC", out TransportOrderResponse lvc))
            {
                LVC = lvc;
                GetCurrentVehiclePosition();
            }

            // With this rule, PhotoPath.Validate fails while no photo has been loaded, which
            // derived screens rely on before submitting.
            PhotoPath.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.TransportOrder_Message_NeedPhoto });
        }

        /// <summary>
        /// Fills the coordinates inside TryExecute with an async lambda, so callers get control
        /// back before a position is known and must read CurrentLatVehicle later. An exact plate
        /// match in the online list wins. The device location is used only while both coordinates
        /// are still null, so values from an earlier success are kept.
        /// </summary>
        protected void GetCurrentVehiclePosition()
        {
            TryExecute(async () =>
            {
                // LVC must already be set, because it is dereferenced here without a null check.
                if (!string.IsNullOrEmpty(LVC.VehiclePlate))
                {
                    // If ListVehicleOnline is null, the ?. yields null and the list step is
                    // skipped, falling through to the device lookup.
                    var vehicleOnline = StaticSettings.ListVehicleOnline?.FirstOrDefault(vehicle => vehicle.VehiclePlate == LVC.VehiclePlate);
                    if (vehicleOnline != null)
                    {
                        CurrentLatVehicle = vehicleOnline.Lat;
                        CurrentLngVehicle = vehicleOnline.Lng;
                        IsHaveGeoLocation = true;
                    }
                }
                if (!CurrentLatVehicle.HasValue && !CurrentLngVehicle.HasValue)
                {
                    // The device location is requested only after the permission check returns
                    // true; otherwise the coordinates stay null and IsHaveGeoLocation is left
                    // unchanged.
                    if (await PermissionHelper.CheckLocationPermissions())
                    {
                        var location = await Geolocation.GetLocationAsync();

                        CurrentLatVehicle = location.Latitude;
                        CurrentLngVehicle = location.Longitude;
                        IsHaveGeoLocation = true;
                    }
                }
            });
        }

        /// <summary>
        /// Same two-step lookup as the overload above, but it matches the given plate instead of
        /// the plate on LVC, for callers that have no order in LVC.
        /// </summary>
        protected void GetCurrentVehiclePosition(string vehiclePlate)
        {
            TryExecute(async () =>
            {
                if (!string.IsNullOrEmpty(vehiclePlate))
                {
                    var vehicleOnline = StaticSettings.ListVehicleOnline?.FirstOrDefault(vehicle => vehicle.VehiclePlate == vehiclePlate);
                    if (vehicleOnline != null)
                    {
                        CurrentLatVehicle = vehicleOnline.Lat;
                        CurrentLngVehicle = vehicleOnline.Lng;
                        IsHaveGeoLocation = true;
                    }
                }
                if (!CurrentLatVehicle.HasValue && !CurrentLngVehicle.HasValue)
                {
                    if (await PermissionHelper.CheckLocationPermissions())
                    {
                        var location = await Geolocation.GetLocationAsync();

                        CurrentLatVehicle = location.Latitude;
                        CurrentLngVehicle = location.Longitude;
                        IsHaveGeoLocation = true;
                    }
                }
            });
        }


        private bool _isUploadImage;
        public bool IsUploadImage
        {
            get => _isUploadImage;
            set
            {
                SetProperty(ref _isUploadImage, value);
            }
        }

        /// <summary>
        /// Created up front so Initialize can add its rule without a null check; Value holds the
        /// full cache path of the copied photo.
        /// </summary>
        private ValidatableObject<string> _photoPath = new ValidatableObject<string>();

        public ValidatableObject<string> PhotoPath
        {
            get => _photoPath;
            set
            {
                SetProperty(ref _photoPath, value);
            }
        }
        private string _photoName;
        public string PhotoName
        {
            get => _photoName;
            set
            {
                SetProperty(ref _photoName, value);
            }
        }

        /// <summary>
        /// Shows the stored photo, or MobileSettingHelper.UrlAvatarDefault when PhotoPath is empty,
        /// in a PhotoBrowser. Only the Android branch wires the action button, and that button
        /// closes the browser.
        /// </summary>
        public void ExecuteViewCurrentImage()
        {
            SafeExecute(() =>
            {
                var photos = new List<Photo> {
                    new Photo{
                        URL = string.IsNullOrEmpty(PhotoPath.Value) ? MobileSettingHelper.UrlAvatarDefault : PhotoPath.Value
                    }
                };
                if (Device.RuntimePlatform == "Android")
                {
                    var photoBrowser = new PhotoBrowser
                    {
                        Photos = photos,
                        ActionButtonPressed = i => { PhotoBrowser.Close(); },
                        EnableGrid = true
                    };
                    photoBrowser.Show();
                }
                else
                {
                    var photoGalleryConfiguration = new PhotoBrowser
                    {
                        Photos = photos,
                        EnableGrid = true

                    };
                    photoGalleryConfiguration.Show();
                }
            });
        }

        /// <summary>
        /// Does nothing when no photo is stored. Otherwise, after the user confirms with OK, it
        /// deletes the cached file and clears the path, the name and IsUploadImage.
        /// </summary>
        public void ExecuteDeleteImage()
        {
            SafeExecute(async () =>
            {
                if (!string.IsNullOrEmpty(PhotoPath.Value))
                {
                    var result = await PageDialog.DisplayAlertAsync(MobileResource.TransportOrderLeave_DialogTitle_ConfirmDelete,
                                                  MobileResource.TransportOrderLeave_Dialog_ConfirmDelete,
                                                 MobileResource.Common_Button_OK,
                                                 MobileResource.Common_Button_Cancel);

                    if (result)
                    {
                        File.Delete(PhotoPath.Value);
                        PhotoPath.Value = null;
                        // This always evaluates to false, since the path was just set to null; it
                        // keeps the flag matching the path.
                        IsUploadImage = !string.IsNullOrEmpty(PhotoPath.Value);
                        PhotoName = string.Empty;
                    }
                }
            });
        }

        /// <summary>
        /// Lets the user take or pick a photo and hands the result to LoadPhotoAsync. If the user
        /// cancels or dismisses the sheet, photoPick stays null, so LoadPhotoAsync clears
        /// PhotoPath.Value and IsUploadImage becomes false, while the previous cached file stays on
        /// disk.
        /// </summary>
        public void ExecuteSelectImage()
        {
            SafeExecute(async () =>
            {
                // Both camera and photo permissions are required even when the user only wants the
                // gallery; without them the sheet is never shown.
                var hasPhotoPermission = await CheckPermission();
                if (!hasPhotoPermission)
                {
                    return;
                }
                string action = await PageDialog.DisplayActionSheetAsync(MobileResource.TransportOrderLeave_ActionSheet_Title, MobileResource.Common_Button_Cancel, null, MobileResource.TransportOrderLeave_ActionSheetButton_TakePicture, MobileResource.TransportOrderLeave_ActionSheetButton_PickPicture);

                FileResult photoPick = null;
                // The chosen action is compared with localized resource strings, so the button
                // labels passed to the sheet and these checks must come from the same resources.
                if (action != null && action != MobileResource.Common_Button_Cancel)
                {
                    if (action == MobileResource.TransportOrderLeave_ActionSheetButton_TakePicture)
                    {
                        photoPick = await MediaPicker.CapturePhotoAsync();
                    }
                    else if (action == MobileResource.TransportOrderLeave_ActionSheetButton_PickPicture)
                    {
                        photoPick = await MediaPicker.PickPhotoAsync();
                    }
                    else if (action == MobileResource.TransportOrderLeave_ActionSheetButton_PickPDF)
                    {
                        var options = new PickOptions
                        {
                            FileTypes = FilePickerFileType.Pdf,
                        };

                        photoPick = await FilePicker.PickAsync(options);
                    }
                }
                await LoadPhotoAsync(photoPick);
                IsUploadImage = !string.IsNullOrEmpty(PhotoPath.Value);
            });
        }

        /// <summary>
        /// Copies the chosen file into FileSystem.CacheDirectory under its own file name and points
        /// PhotoPath at the copy. A null result only clears PhotoPath.Value.
        /// </summary>
        public async Task LoadPhotoAsync(FileResult photo)
        {
            // canceled
            if (photo == null)
            {
                PhotoPath.Value = null;
                return;
            }

            // Delete old file
            try
            {
                // The previous copy is removed before the new one is written; a failed delete is
                // only logged, and the copy still goes ahead.
                if (!string.IsNullOrEmpty(PhotoPath.Value))
                {
                    File.Delete(PhotoPath.Value);
                }
            }
            catch (System.Exception e)
            {
                LoggerHelper.WriteError(MethodBase.GetCurrentMethod().Name, e);
            }
            // save the file into local storage
            string newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.OpenWrite(newFile))
                await stream.CopyToAsync(newStream);

            // The name and path are set only after the copy finishes, so bindings see the new path
            // once the file exists.
            PhotoName = photo.FileName;
            PhotoPath.Value = newFile;
        }

        /// <summary>
        /// Awaits the camera check, then the photo check, and returns true only when both pass.
        /// </summary>
        private async Task<bool> CheckPermission()
        {
            var hasCameraPermission = await PermissionHelper.CheckCameraPermissions();
            var hasPhotoPermission = await PermissionHelper.CheckPhotoPermissions();
            if (hasCameraPermission && hasPhotoPermission)
            {
                return true;
            }
            return false;
        }
    }
}
