/*
 * Marks a transport order as returned to station. The order arrives in the navigation parameters.
 * The end date is picked on a calendar page, and the picker's result comes back through a
 * SelectDateTimeEvent subscription. On confirm, the photo and passenger count are validated, and
 * an UpdateReturnToStationCommand is sent to the transport order service. Initialize subscribes to
 * the event and OnDestroy unsubscribes. The photo path, vehicle position, user and company values
 * are inherited members.
 */
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using static BriviRel.Core.Resources.MobileResource;
using ICommand = System.Windows.Input.ICommand;

namespace BriviRel.Core.ViewModels
{
    public class ReturnToStationViewModel : ImageProcessingViewModel
    {
        public ReturnToStationViewModel(INavigationService navigationService, ITransportOrderService transportOrderService) : base(navigationService, transportOrderService)
        {
            SelectUploadImageCommand = new DelegateCommand(ExecuteSelectImage);
            SelectDateCommand = new DelegateCommand(SelectDate);
            DeleteSelectedUploadImage = new DelegateCommand(ExecuteDeleteImage);
            ViewCurrentImageCommand = new DelegateCommand(ExecuteViewCurrentImage);
            ConfirmReturnToStationCommand = new DelegateCommand(ExecuteReturnStation);
        }

        private TransportOrderResponse _lvc;
        public TransportOrderResponse LVC
        {
            get { return _lvc; }
            set { SetProperty(ref _lvc, value); }
        }

        /// <summary>
        /// Defaults to the time the view model is created until the date picker returns a value. It
        /// is sent as EndTimeActual.
        /// </summary>
        private DateTime date = DateTime.Now;
        public DateTime Date
        {
            get { return date; }
            set { SetProperty(ref date, value); }
        }

        private ValidatableObject<int> _numberOfPassenger = new ValidatableObject<int>();
        public ValidatableObject<int> NumberOfPassenger
        {
            get { return _numberOfPassenger; }
            set { SetProperty(ref _numberOfPassenger, value); }
        }

        /// <summary>
        /// Both this initializer and Initialize set ReturnToStation, and the submitted command
        /// hardcodes that status too.
        /// </summary>
        private TransportOrderStatusEnum _currentUpdateStatus = TransportOrderStatusEnum.ReturnToStation;
        public TransportOrderStatusEnum CurrentUpdateStatus
        {
            get { return _currentUpdateStatus; }
            set { SetProperty(ref _currentUpdateStatus, value); }
        }

        public ICommand SelectUploadImageCommand { get; private set; }
        public ICommand SelectDateCommand { get; private set; }
        public ICommand DeleteSelectedUploadImage { get; private set; }
        public ICommand ViewCurrentImageCommand { get; private set; }
        public ICommand ConfirmReturnToStationCommand { get; private set; }

        #region Overrides
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            EventAggregator.GetEvent<SelectDateTimeEvent>().Subscribe(UpdateDateTime);

            // Without an LVC parameter, LVC and the passenger count keep their defaults.
            if (parameters.TryGetValue(ParameterKey.LVC, out TransportOrderResponse lvc))
            {
                LVC = lvc;
                // Seeds the editable passenger count from the order's CustomerNumber.
                NumberOfPassenger.Value = lvc.CustomerNumber;
                CurrentUpdateStatus = TransportOrderStatusEnum.ReturnToStation;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventAggregator.GetEvent<SelectDateTimeEvent>().Unsubscribe(UpdateDateTime);
        }
        #endregion

        #region Methods        
        private void SelectDate()
        {
            SafeExecute(async () =>
            {
                var navigationParams = new NavigationParameters()
                {
                    { ParameterKey.DataPicker, Date },
                    { ParameterKey.PickerType, ComboboxType.Date }
                };

                // The calendar page gets the current Date as its starting value. Its result
                // arrives later through SelectDateTimeEvent and is handled by UpdateDateTime, not
                // by this await.
                await NavigationService.NavigateAsync(PageNames.SelectDateTimeCalendar, navigationParams);
            });
        }

        private void UpdateDateTime(PickerDateTimeResponse param)
        {
            // The event can carry picker results of other types, so only Date results are applied.
            if (param.PickerType == (int)ComboboxType.Date)
                Date = param.Value;
        }

        /// <summary>
        /// Returns true only when the photo and the passenger count both pass. For example, a count
        /// of 101 sets the field's error to the invalid-count message formatted with 0 and 100, and
        /// returns false.
        /// </summary>
        private bool ValidatorField()
        {
            bool isSuccess = true;

            // The photo is validated before the count is checked, so a single tap can flag both
            // problems.
            bool isValidImage = PhotoPath.Validate();

            if (NumberOfPassenger.Value < 0 || NumberOfPassenger.Value > 100)
            {
                NumberOfPassenger.IsNotValid = true;
                NumberOfPassenger.ErrorFirst = string.Format(TransportOrder_Message_NumberOfPassengerInvalid, 0, 100);
                isSuccess = false;
            }
            else
            {
                NumberOfPassenger.IsNotValid = false;
                NumberOfPassenger.ErrorFirst = string.Empty;
                isSuccess = true;
            }

            if (!isValidImage)
            {
                // The photo error goes to a message popup, while the passenger error stays on the
                // field for binding.
                DisplayMessage.ShowMessageError(PhotoPath.ErrorFirst);
            }

            return isValidImage && isSuccess;
        }
        #endregion

        #region Command handlers
        private void ExecuteReturnStation()
        {
            SafeExecute(async () =>
            {
                if (ValidatorField())
                {
                    DependencyService.Get<IHUDProvider>().DisplayProgress(string.Empty);

                    LVC.TicketCodeStatus = TransportOrderStatusEnum.ReturnToStation;
                    // The resize is done before the position check, so it also runs when
                    // submission is then abandoned.
                    string base64String = Helpers.ImageHelper.ResizeImageToBase64(PhotoPath.Value, 2097152);
                    // Submission stops only when both coordinates are missing. The progress
                    // indicator is dismissed before the alert, a new position lookup is started,
                    // and the user must confirm again.
                    if (CurrentLatVehicle == null && CurrentLngVehicle == null)
                    {
                        DependencyService.Get<IHUDProvider>().Dismiss();
                        await PageDialog.DisplayAlertAsync( TransportOrder_CommonMessageTitle_EnableGeolocation, TransportOrder_CommonMessage_EnableGeolocation, Common_Button_OK);
                        GetCurrentVehiclePosition();
                        return;
                    }
                    var value = new UpdateReturnToStationCommand()
                    {
                        AppId = (int)App.AppType,
                        Pk_TicketCodeID = LVC.Pk_TicketCodeId,
                        Base64ImageString = PhotoPath.Value == string.Empty ? "" : base64String,
                        NumberOfPassenger = NumberOfPassenger.Value,
                        Latitude = (float)CurrentLatVehicle,
                        Longitude = (float)CurrentLngVehicle,
                        TicketCodeStatus = TransportOrderStatusEnum.ReturnToStation,
                        UserID = UserInfo.UserId,
                        EndTimeActual = Date,
                        Fk_CompanyID=CurrentComanyID
                    };

                    bool isSuccess = await _transportOrderService.UpdateReturnToStation(value);
                    
                    if (isSuccess)
                    {
                        // Returns to the previous page with IsUpdateTransportOrder set to true,
                        // and shows the success message after navigating.
                        await NavigationService.GoBackAsync(new NavigationParameters { { ParameterKey.IsUpdateTransportOrder, true } });
                        DisplayMessage.ShowMessageInfo(TransportOrder_Message_Updated);
                    }
                    else
                    {
                        DisplayMessage.ShowMessageError(Common_Message_ErrorTryLater);
                    }
                    // Runs after both success and failure. An exception thrown earlier in this
                    // block would skip it.
                    DependencyService.Get<IHUDProvider>().Dismiss();
                }
            });
        }
        #endregion
    }
}
