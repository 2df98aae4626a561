/*
 * Shows one camera image of a vehicle among the images passed with it, and lets the user swipe
 * through them. Initialize picks the list and the starting image. Each change of Position goes
 * through ShowImage, which sets the image, the "n/total" counter and a single map pin, moves the
 * map camera there and, when needed, looks up the address in the background. Both commands fetch
 * the file through DownloadAsync, which keeps the path for the shown image, so saving and then
 * editing downloads it only once; ShowImage clears that path for each new image.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using BriviRel.Core.GoogleMap.Behaviors;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Position = Xamarin.Forms.GoogleMaps.Position;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// An image of a vehicle's camera (ImageDetailPage): the images of the same moment on the
    /// channels, swiped through, the time, channel, address and speed of the one shown and where
    /// the vehicle was on the map; the image is downloaded, or opened in the editor.
    /// </summary>
    public class CameraDetailViewModel : ViewModelBase
    {
        private readonly IStreamCameraService streamCameraService;
        private readonly IGeocodeService geocodeService;

        public CameraDetailViewModel(INavigationService navigationService, IStreamCameraService streamCameraService, IGeocodeService geocodeService) : base(navigationService)
        {
            this.streamCameraService = streamCameraService;
            this.geocodeService = geocodeService;
            // The success message shows only when a file was obtained; DownloadAsync reports
            // failures itself.
            DownloadImageCommand = new DelegateCommand(() => SafeExecute(async () =>
            {
                if (await DownloadAsync() != null)
                {
                    DisplayMessage.ShowMessageSuccess(MobileResource.Camera_Message_SaveImageSuccess);
                }
            }));
            // The editor receives the path of the local file under the "Image" key, not the remote
            // URL.
            TabImageCommand = new DelegateCommand(() => SafeExecute(async () =>
            {
                var file = await DownloadAsync();
                if (file != null)
                {
                    await NavigationService.NavigateAsync("ImageEditorPage", new NavigationParameters { { "Image", file } });
                }
            }));
        }

        public ICommand DownloadImageCommand { get; }

        public ICommand TabImageCommand { get; }

        /// <summary>
        /// ShowImage clears this collection each time, so it never holds more than the one pin of
        /// the shown image.
        /// </summary>
        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public AnimateCameraRequest AnimateCameraRequest { get; } = new AnimateCameraRequest();

        private Pin selectedPin;
        public Pin SelectedPin { get => selectedPin; set => SetProperty(ref selectedPin, value); }

        private List<CameraImage> listCameraImage = new List<CameraImage>();
        public List<CameraImage> ListCameraImage { get => listCameraImage; set => SetProperty(ref listCameraImage, value); }

        private CameraImage imageCamera;
        public CameraImage ImageCamera { get => imageCamera; set => SetProperty(ref imageCamera, value); }

        private int position;
        /// <summary>The image shown among ListCameraImage.</summary>
        public int Position
        {
            get => position;
            set
            {
                // SetProperty returns true only on a real change, and indexes outside the list
                // (such as -1, or Count) are ignored, so ShowImage never reads out of range.
                if (SetProperty(ref position, value) && value >= 0 && value < ListCameraImage.Count)
                {
                    ShowImage(ListCameraImage[value]);
                }
            }
        }

        private string positionString;
        public string PositionString { get => positionString; set => SetProperty(ref positionString, value); }

        private bool isVehicleHasQcvn31;
        /// <summary>The vehicle's package tracks it (QCVN31): the map shows where the image was taken.</summary>
        public bool IsVehicleHasQcvn31 { get => isVehicleHasQcvn31; set => SetProperty(ref isVehicleHasQcvn31, value); }

        /// <summary>Where the image shown was last downloaded.</summary>
        public string DownloadedFile { get; private set; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.TryGetValue("ImageCamera", out CameraImage image) && image != null)
            {
                // The list passed in is used only if it contains the tapped image; otherwise a
                // one-item list is made, so the IndexOf below is never -1.
                ListCameraImage = parameters.TryGetValue("ListCameraImage", out List<CameraImage> images) && images?.Contains(image) == true
                    ? images
                    : new List<CameraImage> { image };
                Title = image.PrivateCode;
                IsVehicleHasQcvn31 = CheckVehcleHasIsQcvn31(image.VehiclePlate);
                // The backing field is set directly because going through the Position setter
                // would call ShowImage a second time.
                position = ListCameraImage.IndexOf(image);
                ShowImage(image);
            }
        }

        private void ShowImage(CameraImage image)
        {
            ImageCamera = image;
            // For example, the third image of five shows "3/5".
            PositionString = $"{ListCameraImage.IndexOf(image) + 1}/{ListCameraImage.Count}";
            // Clearing the path means the next download fetches this image rather than returning
            // the file of the previous one.
            DownloadedFile = null;
            Pins.Clear();
            var pin = new Pin
            {
                Type = PinType.Place,
                Position = new Position(image.Lat, image.Lng),
                Label = image.PrivateCode,
                Anchor = new Point(0.5, 0.5),
                Icon = BitmapDescriptorFactory.FromResource("car_blue.png"),
                Tag = image.VehiclePlate
            };
            Pins.Add(pin);
            SelectedPin = pin;
            // The map moves to the vehicle's position at zoom 14.
            AnimateCameraRequest.AnimateCamera(CameraUpdateFactory.NewPositionZoom(pin.Position, 14), TimeSpan.FromMilliseconds(10));
            // The address is stored on the image object, so each image is looked up at most once
            // and swiping back to it reuses the stored address.
            if (image.CurrentAddress == null)
            {
                // The invariant culture keeps a decimal point in the coordinates on any device
                // locale, so 10.5 is never sent as "10,5".
                RunOnBackground(async () => await geocodeService.GetAddressByLatLng(CurrentComanyID, image.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture), image.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture)), address =>
                {
                    image.CurrentAddress = address;
                    // The user may have swiped on before the answer arrives; the address is still
                    // stored, but the view is refreshed only if this image is still the one shown.
                    if (ImageCamera == image)
                    {
                        RaisePropertyChanged(nameof(ImageCamera));
                    }
                });
            }
        }

        /// <summary>Writes the image shown to a file of the app; the file, or null when it could not be had.</summary>
        private async System.Threading.Tasks.Task<string> DownloadAsync()
        {
            if (ImageCamera == null)
            {
                return null;
            }
            // A path kept from an earlier call for the same image is returned without downloading
            // again.
            if (DownloadedFile != null)
            {
                return DownloadedFile;
            }
            var content = await streamCameraService.DownloadFile(ImageCamera.Url);
            if (content == null)
            {
                DisplayMessage.ShowMessageError(MobileResource.Get("Camera_Message_DownloadImageError"));
                return null;
            }
            // Parsing the URL as a Uri lets only its path, without any query string, give the
            // extension; for example "img/a.jpg?s=1" gives ".jpg".
            var file = Path.Combine(FileSystem.CacheDirectory, $"{ImageCamera.PrivateCode}_{ImageCamera.Channel}_{ImageCamera.Time:yyyyMMddHHmmss}{Path.GetExtension(new Uri(new Uri("http://localhost/"), ImageCamera.Url).AbsolutePath)}");
            File.WriteAllBytes(file, content);
            // The path is kept for later calls and also returned.
            return DownloadedFile = file;
        }
    }
}
