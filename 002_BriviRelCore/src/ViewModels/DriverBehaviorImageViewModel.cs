/*
 * Shows one driver-behavior image at a time from a list handed over through navigation, with its
 * details, and lets the user step through the list, zoom, download the image or open video
 * playback for it. Initialize takes the list and a start index, starts loading channel names, then
 * sets Index and fills the detail properties from the chosen image. Any later change to Index,
 * from the binding or from NextImage and PreviousImage, goes through OnPropertyChanged, which
 * reloads VehicleImage and the details. The channel names in vehicleListChannelResponses are read
 * by SetDetailValue, so details filled before LoadVehicleChannel has stored its response use the
 * default channel label.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    public class DriverBehaviorImageViewModel : ViewModelBase
    {
        #region Member
        /// <summary>
        /// Queried by LoadVehicleChannel for the channel names of every plate in the list.
        /// </summary>
        private readonly IStreamCameraService _streamCameraService;
        /// <summary>
        /// Used only by DownloadImage to save the current image.
        /// </summary>
        private readonly IDownloader _downloader;
        #endregion

        #region Commands
        public DelegateCommand TapZoomImageCommand { get; private set; }
        public DelegateCommand TapDownloadImageCommand { get; private set; }
        public DelegateCommand OpenVideoPageCommand { get; private set; }
        public DelegateCommand PreviousImageCommand { get; private set; }
        public DelegateCommand NextImageCommand { get; private set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Each command is bound to one private method below, and none has a CanExecute predicate.
        /// </summary>
        public DriverBehaviorImageViewModel(INavigationService navigationService, IStreamCameraService streamCameraService, IDownloader downloader) : base(navigationService)
        {
            _downloader = downloader;
            _streamCameraService = streamCameraService;
            NextImageCommand = new DelegateCommand(NextImage);
            PreviousImageCommand = new DelegateCommand(PreviousImage);
            TapDownloadImageCommand = new DelegateCommand(DownloadImage);
            TapZoomImageCommand = new DelegateCommand(TapImage);
            OpenVideoPageCommand = new DelegateCommand(OpenVideoPage);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Both keys must be present with the right types; if either is missing, nothing is
            // loaded and ListVehicleImages stays null.
            if (parameters.TryGetValue<System.Collections.ObjectModel.ObservableCollection<VehicleImage>>("DetailBehaviorImage", out var listImage) && parameters.TryGetValue<int>("DetailBehaviorImageIndex", out var index))
            {
                ListVehicleImages = listImage.ToObservableCollection();
                LoadVehicleChannel();
                // SetProperty raises PropertyChanged only when the value changes, so a start index
                // of 0 fires no event on a new instance; the next two lines therefore set the
                // image and details directly. An index outside the list throws from the indexer.
                Index = index;
                VehicleImage = ListVehicleImages[Index];
                SetDetailValue();
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// Compares against the literal name "Index", so renaming that property requires changing
        /// the string too.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == "Index")
            {
                VehicleImage = ListVehicleImages[Index];
                SetDetailValue();
            }
        }
        #endregion

        #region Binding Property
        private System.Collections.ObjectModel.ObservableCollection<VehicleImage> listVehicleImages;
        public System.Collections.ObjectModel.ObservableCollection<VehicleImage> ListVehicleImages
        {
            get { return listVehicleImages; }
            set
            {
                SetProperty(ref listVehicleImages, value);
            }
        }
        private VehicleImage vehicleImage;
        public VehicleImage VehicleImage
        {
            get { return vehicleImage; }
            set
            {
                SetProperty(ref vehicleImage, value);
            }
        }
        /// <summary>
        /// Zero-based position of VehicleImage in ListVehicleImages; setting it through the
        /// property reloads the shown image.
        /// </summary>
        private int index;
        public int Index
        {
            get { return index; }
            set
            {
                SetProperty(ref index, value);
            }
        }
        private string behaviorName;
        public string BehaviorName
        {
            get { return behaviorName; }
            set
            {
                SetProperty(ref behaviorName, value);
            }
        }
        private string dateTimeStr;
        public string DateTimeStr
        {
            get { return dateTimeStr; }
            set
            {
                SetProperty(ref dateTimeStr, value);
            }
        }
        private string driverName;
        public string DriverName
        {
            get { return driverName; }
            set
            {
                SetProperty(ref driverName, value);
            }
        }
        private string vehicleName;
        public string VehicleName
        {
            get { return vehicleName; }
            set
            {
                SetProperty(ref vehicleName, value);
            }
        }
        private string channelName;
        public string ChannelName
        {
            get { return channelName; }
            set
            {
                SetProperty(ref channelName, value);
            }
        }
        private string address;
        public string Address
        {
            get { return address; }
            set
            {
                SetProperty(ref address, value);
            }
        }
        /// <summary>
        /// Copied unchanged from VehicleImage.FdResult.
        /// </summary>
        private int fdStatus;
        public int FdStatus
        {
            get { return fdStatus; }
            set
            {
                SetProperty(ref fdStatus, value);
            }
        }
        private int heartRate;
        public int HeartRate
        {
            get { return heartRate; }
            set
            {
                SetProperty(ref heartRate, value);
            }
        }
        private int speed;
        public int Speed
        {
            get { return speed; }
            set
            {
                SetProperty(ref speed, value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts as an empty list rather than null so that SetDetailValue can search it before any
        /// response has arrived.
        /// </summary>
        private List<VehicleListChannelResponse> vehicleListChannelResponses = new List<VehicleListChannelResponse>();
        private void LoadVehicleChannel()
        {
            SafeExecute(async () =>
            {
                // Sends the plate of every image, repeats included, and picks the language ID from
                // the current app language: Vietnamese when that is the setting, English for
                // anything else.
                var vhRequest = new VehicleListChannelRequest
                {
                    ListVehiclePlate = ListVehicleImages.Select(x => x.Vehicle).ToList(),
                    XNCode = CurrentXNCode,
                    LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                    AppID = (int)App.AppType,
                };
                // The ?? fallback keeps the field non-null even when the service returns null, so
                // the check below matters only for emptiness.
                vehicleListChannelResponses = await _streamCameraService.GetListVehicleChannel(vhRequest) ?? new List<VehicleListChannelResponse>();
                if (vehicleListChannelResponses != null && vehicleListChannelResponses.Any())
                {
                    foreach (var row in ListVehicleImages)
                    {
                        // Images whose plate has no matching response keep whatever ChannelName
                        // they already had.
                        var item = vehicleListChannelResponses
                            .FirstOrDefault(s => s.VehiclePlate == row.Vehicle);
                        if (item != null)
                        {
                            // A missing or blank name falls back to the channel label resource
                            // followed by the number, so channel 3 with no name becomes that label
                            // plus " 3".
                            var channelName = item.VehicleChannels
                                .FirstOrDefault(s => s.Channel == row.Channel)?.ChannelName;
                            if (string.IsNullOrWhiteSpace(channelName))
                            {
                                row.ChannelName = $"{Resources.MobileResource.Camera_Lable_Channel} {row.Channel}";
                            }
                            else
                            {
                                row.ChannelName = channelName;
                            }

                        }
                    }
                }
            });
        }


        /// <summary>
        /// Copies the fields of VehicleImage into the bound properties; when VehicleImage is null
        /// the previous values stay on screen.
        /// </summary>
        private void SetDetailValue()
        {
            if (VehicleImage != null)
            {
                // Joins the description of each behavior type in Data with ", ", so two entries
                // show as one line listing both.
                BehaviorName = string.Join(", ", VehicleImage.Data.Select(s => s.Type.ToDescription()));
                // Time holds Unix seconds; DateTimeOffset.FromUnixTimeSeconds gives a zero offset,
                // so the DateTime passed on is in UTC.
                DateTimeStr = DateTimeHelper.FormatDateTime(DateTimeOffset.FromUnixTimeSeconds(VehicleImage.Time).DateTime);
                DriverName = VehicleImage.DriverName;
                VehicleName = VehicleImage.Vehicle;
                // Uses the same lookup as LoadVehicleChannel, but writes the bound ChannelName and
                // falls back to the label when either the vehicle or the channel is not found.
                var itemVehicle = vehicleListChannelResponses
                            .FirstOrDefault(s => s.VehiclePlate == VehicleImage.Vehicle);
                if (itemVehicle != null)
                {
                    var channelName = itemVehicle.VehicleChannels
                        .FirstOrDefault(s => s.Channel == VehicleImage.Channel)?.ChannelName;
                    if (string.IsNullOrWhiteSpace(channelName))
                    {
                        ChannelName = $"{Resources.MobileResource.Camera_Lable_Channel} {VehicleImage.Channel}";
                    }
                    else
                    {
                        ChannelName = channelName;
                    }
                }
                else
                {
                    ChannelName = $"{Resources.MobileResource.Camera_Lable_Channel} {VehicleImage.Channel}";
                }

                Address = VehicleImage.Address;
                FdStatus = VehicleImage.FdResult;
                HeartRate = VehicleImage.HeartRate;
                Speed = VehicleImage.Speed;
            }
        }

        /// <summary>
        /// Stops at the last image without wrapping: with 5 images, Index 3 moves to 4, while Index
        /// 4 stays put. With an empty list, 1 &lt;= -1 is false and nothing happens.
        /// </summary>
        private void NextImage()
        {
            SafeExecute(() =>
            {
                if (Index + 1 <= ListVehicleImages.Count - 1)
                {
                    // ++Index goes through the property setter, so OnPropertyChanged has already
                    // loaded the image at the new index before ElementAtOrDefault assigns the same
                    // element again.
                    VehicleImage = ListVehicleImages.ElementAtOrDefault(++Index);
                    SetDetailValue();
                }
            });
        }

        private void PreviousImage()
        {
            SafeExecute(() =>
            {
                // Stops at the first image without wrapping; Index 0 stays at 0.
                if (Index - 1 >= 0)
                {
                    VehicleImage = ListVehicleImages.ElementAtOrDefault(--Index);
                    SetDetailValue();
                }
            });
        }

        /// <summary>
        /// Both permission checks are awaited, and the download starts only when both are granted;
        /// otherwise the method ends without a message.
        /// </summary>
        private void DownloadImage()
        {
            SafeExecute(async () =>
            {
                var isAllow = await PermissionHelper.CheckPhotoPermissions();

                var status = await PermissionHelper.CheckStoragePermissions();
                if (isAllow && status)
                {
                    // Progress<T> posts each report to the context captured here, which lets
                    // DowloadProgress show an alert from the callback.
                    var progress = new Progress<double>(DowloadProgress);
                    var cts = new CancellationTokenSource();
                    await _downloader.DownloadFileAsync(VehicleImage.Image, progress, cts.Token);
                }
            });
        }

        /// <summary>
        /// The alert appears only when a reported value equals exactly 100; any other value,
        /// including a completion reported on a 0 to 1 scale, shows nothing.
        /// </summary>
        internal async void DowloadProgress(double value)
        {
            if (value == 100)
            {
                await Xamarin.Forms.Application.Current.MainPage
                       .DisplayAlert(Resources.MobileResource.Common_Label_Notification, Resources.MobileResource.Camera_Message_SaveImageSuccess
                       , Resources.MobileResource.Common_Button_OK);
            }
        }

        /// <summary>
        /// Builds a full-screen browser over every image in the list, opened at the current
        /// position. Exceptions are logged here directly rather than through SafeExecute.
        /// </summary>
        private void TapImage()
        {
            try
            {

                if (Device.RuntimePlatform == Device.Android)
                {

                    // Each photo carries the image URL, with the driver name as Info and the
                    // address as Title. StartIndex reads the backing field, which holds the same
                    // value as Index.
                    var browser = new PhotoBrowser
                    {
                        Photos = new List<Photo>
                    (
                        from s in ListVehicleImages
                        select new Photo { URL = s.Image, Info = s.DriverName, Title = s.Address }
                    ),
                        ActionButtonPressed = (int index) =>
                        {
                            // The pressed index is ignored; the action button only closes the
                            // browser through the static Close.
                            PhotoBrowser.Close();
                        },
                        StartIndex = this.index,
                        EnableGrid = true
                    };

                    browser.Show();

                }
                else
                {

                    // For IOS
                    var browser = new PhotoBrowser
                    {
                        Photos = new List<Photo>
                    (
                        from s in ListVehicleImages
                        select new Photo { URL = s.Image, Info = s.DriverName, Title = s.Address }
                    ),
                        ActionButtonPressed = null,
                        StartIndex = this.index,
                        EnableGrid = true
                    };

                    browser.Show();

                }
            }
            catch (Exception ex)
            {
                // GetCurrentMethod().Name yields "TapImage" here, so the log names this method.
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }

        }

        /// <summary>
        /// Playback opens only for plates found in StaticSettings.ListVehicleOnline; for any other
        /// vehicle the command does nothing.
        /// </summary>
        private void OpenVideoPage()
        {
            SafeExecute(async () =>
            {
                var item = StaticSettings.ListVehicleOnline.FirstOrDefault(x => x.VehiclePlate == VehicleImage.Vehicle);

                if (item != null)
                {
                    // PrivateCode is filled with the plate as well, because the online-vehicle
                    // entry supplies no other value for it.
                    var currentVehicle = new CameraLookUpVehicleModel()
                    {
                        VehiclePlate = item.VehiclePlate,
                        VehicleId = item.VehicleId,
                        PrivateCode = item.VehiclePlate,
                    };

                    // SelectDate is derived from the image's Unix time as in SetDetailValue, and
                    // the vehicle model is passed under the key "VehiclePlate" along with the
                    // image's channel.
                    var navigationParameter = new NavigationParameters
                    {
                        { "IsFromBehaviorPage", true },
                        { "SelectDate", DateTimeOffset.FromUnixTimeSeconds(VehicleImage.Time).DateTime },
                        { "VehiclePlate", currentVehicle },
                        { "VehicleChannel", VehicleImage.Channel }
                    };

                    // Opens the playback page modally inside a new NavigationPage, so it gets its
                    // own navigation bar on top of this page.
                    await NavigationService.NavigateAsync("NavigationPage/PlaybackVideoPage",
                        navigationParameter, animated: true, useModalNavigation: true);
                }
            });

        }
        #endregion
    }
}
