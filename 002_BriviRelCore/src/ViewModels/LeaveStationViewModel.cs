/*
 * Leave-station screen that records one departure for a transport order: a photo, a passenger
 * count, a date and the vehicle position, sent through UpdateLeaveStation. It reuses the photo and
 * position logic of ImageProcessingViewModel, exposing those methods as DelegateCommands. The date
 * comes back from a separate calendar page through SelectDateTimeEvent, which is subscribed in
 * Initialize and removed in OnDestroy. On success it navigates back with IsUpdateTransportOrder
 * set to true.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;


namespace BriviRel.Core.ViewModels
{
    public class LeaveStationViewModel : ImageProcessingViewModel
    {
        private TransportOrderResponse _lvc;
        /// <summary>
        /// Hides the base LVC. base.Initialize fills the base copy, which GetCurrentVehiclePosition
        /// reads, and Initialize here fills this one, which ExecuteLeaveStation reads; both receive
        /// the same "LVC" parameter.
        /// </summary>
        public TransportOrderResponse LVC
        {
            get => _lvc;
            set
            {
                SetProperty(ref _lvc, value);
            }
        }
        /// <summary>
        /// Defaults to the moment this view model is created and is sent as StartTimeActual.
        /// </summary>
        private DateTime date = DateTime.Now;

        public DateTime Date
        {
            get => date;
            set
            {
                SetProperty(ref date, value);
            }
        }


        private ValidatableObject<int> _numberOfPassenger = new ValidatableObject<int>();
        public ValidatableObject<int> NumberOfPassenger
        {
            get => _numberOfPassenger;
            set
            {
                SetProperty(ref _numberOfPassenger, value);
            }
        }

        /// <summary>
        /// Starts as DIEMDIDAQUA and is set again in Initialize; the submit path sets the same
        /// status directly on LVC and on the command.
        /// </summary>
        private TransportOrderStatusEnum _currentUpdateStatus = TransportOrderStatusEnum.DIEMDIDAQUA;
        public TransportOrderStatusEnum CurrentUpdateStatus
        {
            get => _currentUpdateStatus;
            set
            {
                SetProperty(ref _currentUpdateStatus, value);
            }
        }


        public ICommand SelectUploadImageCommand { get; private set; }
        public ICommand SelectDateCommand { get; private set; }
        public ICommand DeleteSelectedUploadImage { get; private set; }
        public ICommand ViewCurrentImageCommand { get; private set; }
        public ICommand ConfirmLeaveStationCommand { get; private set; }

        public LeaveStationViewModel(INavigationService navigationService, ITransportOrderService transportOrderService) : base(navigationService, transportOrderService)
        {
            SelectUploadImageCommand = new DelegateCommand(ExecuteSelectImage);
            SelectDateCommand = new DelegateCommand(SelectDate);
            DeleteSelectedUploadImage = new DelegateCommand(ExecuteDeleteImage);
            ViewCurrentImageCommand = new DelegateCommand(ExecuteViewCurrentImage);
            ConfirmLeaveStationCommand = new DelegateCommand(ExecuteLeaveStation);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The subscription is removed in OnDestroy, so this instance stops receiving picker
            // results once the page is destroyed.
            EventAggregator.GetEvent<SelectDateTimeEvent>().Subscribe(UpdateDateTime);
            if (parameters.TryGetValue<TransportOrderResponse>("LVC", out TransportOrderResponse lvc))
            {
                LVC = lvc;
                // Prefills the passenger count from the order's CustomerNumber, which
                // ValidatorField then checks against 0 to 100.
                NumberOfPassenger.Value = lvc.CustomerNumber;
                CurrentUpdateStatus = TransportOrderStatusEnum.DIEMDIDAQUA;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventAggregator.GetEvent<SelectDateTimeEvent>().Unsubscribe(UpdateDateTime);
        }
        /// <summary>
        /// Opens the calendar page with the current Date. The picked value arrives later through
        /// UpdateDateTime, not as a return value.
        /// </summary>
        private void SelectDate()
        {
            SafeExecute(async () =>
            {
                NavigationParameters navigationParams = new NavigationParameters
                {
                    {"DataPicker", Date },
                    { "PickerType", ComboboxType.CHON_NGAY }
                };
                await NavigationService.NavigateAsync("SelectDateTimeCalendar", navigationParams);
            });
        }

        private void UpdateDateTime(PickerDateTimeResponse param)
        {
            // Only CHON_NGAY results are applied, so other picker types published on the same
            // event leave Date unchanged.
            if (param.PickerType == (int)ComboboxType.CHON_NGAY)
            {
                Date = param.Value;
            }
        }

        /// <summary>
        /// PhotoPath.Validate runs first, so its error state is updated even when the count fails.
        /// The count is valid from 0 to 100 inclusive: 100 passes, while -1 or 101 sets ErrorFirst
        /// from the message formatted with 0 and 100. A photo error is shown as a 5-second message.
        /// </summary>
        private bool ValidatorField()
        {
            bool result = true;

            var isPhotoPathValid = PhotoPath.Validate();
                  
            if (NumberOfPassenger.Value < 0 || NumberOfPassenger.Value > 100)
            {
                NumberOfPassenger.IsNotValid = true;
                NumberOfPassenger.ErrorFirst = string.Format(MobileResource.TransportOrder_Message_NumberOfPassengerInvalid,0,100);
                result = false;
            } else
            {
                NumberOfPassenger.IsNotValid = false;
                NumberOfPassenger.ErrorFirst = string.Empty;
                result = true;
            }

            if (!isPhotoPathValid)
            {
                DisplayMessage.ShowMessageError(PhotoPath.ErrorFirst, 5000);
            }
            return isPhotoPathValid && result;
        }

        /// <summary>
        /// Shows the progress HUD, then checks the position. With no coordinates it dismisses the
        /// HUD, warns the user, and starts a new lookup; because that lookup is async, the user
        /// must confirm again.
        /// </summary>
        private void ExecuteLeaveStation()
        {
            SafeExecute(async () =>
            {
                if (ValidatorField())
                {
                    DependencyService.Get<IHUDProvider>().DisplayProgress("");
                    LVC.TicketCodeStatus = TransportOrderStatusEnum.DIEMDIDAQUA;
                    // The size argument is 2 * 1024 * 1024 = 2,097,152. The resize runs before the
                    // position check, so it also happens on the early-return path.
                    var base64Image = ImageHelper.ResizeImageToBase64(PhotoPath.Value, 2 * 1024 * 1024);
                    if (!CurrentLatVehicle.HasValue && !CurrentLngVehicle.HasValue)
                    {
                        DependencyService.Get<IHUDProvider>().Dismiss();
                        await PageDialog.DisplayAlertAsync(MobileResource.TransportOrder_CommonMessageTitle_EnableGeolocation,
                                                        MobileResource.TransportOrder_CommonMessage_EnableGeolocation,
                                                        MobileResource.Common_Button_OK);
                        GetCurrentVehiclePosition();
                        return;
                    }
                    var command = new UpdateLeaveStationCommand()
                    {
                        AppId = (int)App.AppType,
                        Pk_TicketCodeID = LVC.Pk_TicketCodeId,
                        Base64ImageString = PhotoPath.Value == string.Empty ? "" : base64Image,
                        NumberOfPassenger = NumberOfPassenger.Value,
                        Latitude = (float)CurrentLatVehicle,
                        Longitude = (float)CurrentLngVehicle,
                        TicketCodeStatus = TransportOrderStatusEnum.DIEMDIDAQUA,
                        StartTimeActual = Date,
                        UserID = UserInfo.UserId,
                        Fk_CompanyID = CurrentComanyID
                    };
                    // When the update returns true, the screen navigates back first and then shows
                    // the info message. Otherwise an error message appears and the user stays on
                    // the page; the HUD is dismissed in both cases.
                    if (await _transportOrderService.UpdateLeaveStation(command))
                    {
                        await NavigationService.GoBackAsync(new NavigationParameters { { "IsUpdateTransportOrder", true } });
                        DisplayMessage.ShowMessageInfo(MobileResource.TransportOrder_Message_Updated, 5000);
                    } else
                    {
                        DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryLater, 5000);
                    }
                    DependencyService.Get<IHUDProvider>().Dismiss();
                }
            });
        }
    }
}
