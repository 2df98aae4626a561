/*
 * Drives a screen where the driver records how many passengers a transport order carried,
 * optionally with a photo, and submits that count together with the vehicle's position. Initialize
 * takes the order passed under "LVC" and seeds the count from its CustomerNumber. OnNavigatedTo
 * looks up an address for the current vehicle coordinates in the background. The confirm command
 * checks that the count is between 0 and 100 and that both coordinates have values, then sends an
 * UpdatePassengerCountCommand. On success it navigates back with "IsUpdateTransportOrder" set to
 * true.
 */
using System;
using System.Windows.Input;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    public class CountPassengerViewModel : ImageProcessingViewModel
    {
        #region Define

        private readonly IGeocodeService _geocodeService;

        #endregion
        #region Properties

        /// <summary>
        /// Set only when navigation supplies an "LVC" parameter; ExecutePassengerCount reads its
        /// Pk_TicketCodeId and overwrites its TicketCodeStatus.
        /// </summary>
        private TransportOrderResponse _lvc;
        public TransportOrderResponse LVC
        {
            get { return _lvc; }
            set { SetProperty(ref _lvc, value); }
        }

        /// <summary>
        /// ValidatorField writes IsNotValid and ErrorFirst on this wrapper, so the view can show
        /// the range error next to the field.
        /// </summary>
        private ValidatableObject<int> _numberOfPassenger = new ValidatableObject<int>();
        public ValidatableObject<int> NumberOfPassenger
        {
            get { return _numberOfPassenger; }
            set { SetProperty(ref _numberOfPassenger, value); }
        }

        /// <summary>
        /// Nothing in this class assigns any value other than PassengerCounting.
        /// </summary>
        private TransportOrderStatusEnum _currentUpdateStatus = TransportOrderStatusEnum.PassengerCounting;
        public TransportOrderStatusEnum CurrentUpdateStatus
        {
            get { return _currentUpdateStatus; }
            set { SetProperty(ref _currentUpdateStatus, value); }
        }

        private string _currentAddress;
        public string CurrentAddress
        {
            get => _currentAddress;
            set => SetProperty(ref _currentAddress, value);
        }

        public ICommand SelectUploadImageCommand { get; private set; }
        public ICommand DeleteSelectedUploadImage { get; private set; }
        public ICommand ViewCurrentImageCommand { get; private set; }
        public ICommand ConfirmPassengerCountCommand { get; private set; }
        #endregion
        #region Contructor
        public CountPassengerViewModel(INavigationService navigationService, ITransportOrderService transportOrderService, IGeocodeService geocodeService) : base(navigationService, transportOrderService)
        {
            _geocodeService = geocodeService;
            SelectUploadImageCommand = new DelegateCommand(ExecuteSelectImage);
            DeleteSelectedUploadImage = new DelegateCommand(ExecuteDeleteImage);
            ViewCurrentImageCommand = new DelegateCommand(ExecuteViewCurrentImage);
            ConfirmPassengerCountCommand = new DelegateCommand(ExecutePassengerCount);
        }
        #endregion

        #region Override methods
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Without an "LVC" parameter, LVC, the count and the status keep their current values.
            if (parameters.TryGetValue("LVC", out TransportOrderResponse LVCItem))
            {
                LVC = LVCItem;
                NumberOfPassenger.Value = LVCItem.CustomerNumber;
                CurrentUpdateStatus = TransportOrderStatusEnum.PassengerCounting;
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The lookup runs in the background so showing the page does not wait for it; the
            // address appears through CurrentAddress's change notification once it resolves.
            RunOnBackground(async () =>
            {
                CurrentAddress = await _geocodeService.GetAddressByLatLng(CurrentComanyID, CurrentLatVehicle.ToString(), CurrentLngVehicle.ToString());
            });
        }
        #endregion

        #region Custom methods
        /// <summary>
        /// Inclusive range check: 0 and 100 pass, while -1 or 101 set the error. The message is
        /// formatted with the bounds 0 and 100.
        /// </summary>
        private bool ValidatorField()
        {
            bool isValid = true;
            if (NumberOfPassenger.Value < 0 || NumberOfPassenger.Value > 100)
            {
                NumberOfPassenger.IsNotValid = true;
                NumberOfPassenger.ErrorFirst = string.Format(MobileResource.TransportOrder_Message_NumberOfPassengerInvalid, 0, 100);
                isValid = false;
            }
            else
            {
                NumberOfPassenger.IsNotValid = false;
                NumberOfPassenger.ErrorFirst = string.Empty;
                isValid = true;
            }
            return isValid;
        }
        #endregion

        #region Execute

        /// <summary>
        /// Order of steps: validate, show the progress overlay, mark the local order as
        /// PassengerCounting, encode the photo, check the position, send, then navigate or report
        /// an error. An invalid count returns silently and leaves the field error to the view.
        /// </summary>
        private void ExecutePassengerCount()
        {
            SafeExecute(async () =>
            {
                if (ValidatorField())
                {
                    DependencyService.Get<IHUDProvider>().DisplayProgress(string.Empty);
                    LVC.TicketCodeStatus = TransportOrderStatusEnum.PassengerCounting;
                    // 2097152 equals 2 × 1024 × 1024. The photo is encoded before the position
                    // check, so that work is repeated if the position check stops the submission.
                    var image = ImageHelper.ResizeImageToBase64(PhotoPath.Value, 2097152);
                    // Stops when either coordinate has no value. The progress overlay is
                    // dismissed before the alert so it does not cover the dialog; the position is
                    // then requested again, and the driver must confirm once more.
                    if (!CurrentLatVehicle.HasValue || !CurrentLngVehicle.HasValue)
                    {
                        DependencyService.Get<IHUDProvider>().Dismiss();
                        await PageDialog.DisplayAlertAsync(MobileResource.TransportOrder_CommonMessageTitle_EnableGeolocation, MobileResource.TransportOrder_CommonMessage_EnableGeolocation, MobileResource.Common_Button_OK);
                        GetCurrentVehiclePosition();
                        return;
                    }
                    // The float casts come after the check that both coordinates have values. When
                    // PhotoPath is empty, an empty string is sent in place of the encoded image.
                    var command = new UpdatePassengerCountCommand
                    {
                        AppId = (int)App.AppType,
                        Pk_TicketCodeID = LVC.Pk_TicketCodeId,
                        Base64ImageString = PhotoPath.Value == string.Empty ? "" : image,
                        NumberOfPassenger = NumberOfPassenger.Value,
                        Latitude = (float)CurrentLatVehicle,
                        Longitude = (float)CurrentLngVehicle,
                        TicketCodeStatus = TransportOrderStatusEnum.PassengerCounting,
                        UserID = UserInfo.UserId,
                        Fk_CompanyID = CurrentComanyID
                    };

                    if (await _transportOrderService.UpdatePassengerCount(command))
                    {
                        // The back-navigation parameter tells the previous page that the order
                        // changed. The success message is shown only after navigation completes.
                        await NavigationService.GoBackAsync(new NavigationParameters()
                        {
                            {
                                "IsUpdateTransportOrder", true
                            }
                        });

                        DisplayMessage.ShowMessageInfo(MobileResource.TransportOrder_Message_Updated);
                    }
                    else
                    {
                        DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryLater);
                    }
                    // Reached after both success and failure of the update call, so the overlay
                    // shown at the start is closed either way.
                    DependencyService.Get<IHUDProvider>().Dismiss();
                }
            });
        } 
        #endregion
    }
}
