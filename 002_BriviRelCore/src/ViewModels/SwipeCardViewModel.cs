/*
 * Backs a page that sends a driver-card swipe for one vehicle, using either a driver picked from
 * the company's list or a name and license typed in by hand. Initialize subscribes to combobox
 * selections, attaches validation rules to the form fields and loads the driver list in the
 * background, while OnNavigatedTo takes the vehicle from the navigation parameters. SelectDriver
 * opens a modal picker, whose choice comes back through UpdateCombobox and sets SelectedDriver,
 * and that setter copies the driver's license into the form. SendSwipeCard validates the form,
 * builds a SwipeCardRequest from the shared state and turns the service's return code into a
 * message.
 */
using Prism.Commands;
using Prism.Navigation;
using BriviRel.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using BriviRel.Core.Models;
using BriviRel.Utilities;
using Xamarin.Forms;
using BriviRel.Service;

namespace BriviRel.Core.ViewModels
{
    public class SwipeCardViewModel : ViewModelBase
    {
        private readonly IDriverInforService _driverService;
        private readonly ISwipeCardService _swipeCardService;

        /// <summary>
        /// Each command is bound to its private handler once, so the view can bind to them as soon
        /// as the view model is built.
        /// </summary>
        public SwipeCardViewModel(INavigationService navigationService, ISwipeCardService swipeCardService, IDriverInforService driverService) : base(navigationService)
        {
            _driverService = driverService;
            _swipeCardService = swipeCardService;

            SendSwipeCardCommand = new DelegateCommand(SendSwipeCard);
            PushHistorySwipeCardPageCommand = new DelegateCommand(PushHistorySwipeCardPage);
            SelectDriverCommand = new DelegateCommand(SelectDriver);
        }

        #region Public Properties
        private bool isSendSuccess;
        public bool IsSendSuccess
        {
            get => isSendSuccess;
            set => SetProperty(ref isSendSuccess, value);
        }

        /// <summary>
        /// Starts as an empty Vehicle, so Validate rejects sending until OnNavigatedTo supplies a
        /// vehicle with a nonzero VehicleId.
        /// </summary>
        private Vehicle selectedVehicle = new Vehicle();
        public Vehicle SelectedVehicle
        {
            get => selectedVehicle;
            set => SetProperty(ref selectedVehicle, value);
        }

        private SwipeCardModel swipeCard = new SwipeCardModel();
        public SwipeCardModel SwipeCard
        {
            get => swipeCard;
            set => SetProperty(ref swipeCard, value);
        }

        private List<DriverInfor> listDriver = new List<DriverInfor>();
        public List<DriverInfor> ListDriver
        {
            get => listDriver;
            set => SetProperty(ref listDriver, value);
        }

        private DriverInfor selectedDriver = new DriverInfor();
        public DriverInfor SelectedDriver
        {
            get => selectedDriver;
            // The callback runs only after SetProperty stores a new value. An Id of 0 marks "no
            // driver", so only a real selection copies that driver's license from ListDriver into
            // the form.
            set => SetProperty(ref selectedDriver, value, () =>
            {
                if (SelectedDriver.Id != 0)
                {
                    SwipeCard.DriverLicense.Value = ListDriver.FirstOrDefault(x => x.Id == SelectedDriver.Id).DriverLicense;
                }
            });
        }

        private bool isEnterNotYetDriver;
        public bool IsEnterNotYetDriver
        {
            get => isEnterNotYetDriver;
            // Switching manual entry either on or off clears both text fields and resets
            // SelectedDriver to a fresh DriverInfor. The two modes therefore never share leftover
            // input.
            set => SetProperty(ref isEnterNotYetDriver, value, () =>
            {
                SwipeCard.DriverLicense.Value = string.Empty;
                SwipeCard.DriverName.Value = string.Empty;
                SelectedDriver = new DriverInfor();
            });
        }

        /// <summary>
        /// Holds the time shown with the request. It is set when the view model is built and
        /// refreshed on each successful send.
        /// </summary>
        private DateTime createdDateTime = DateTime.Now;
        public DateTime CreatedDateTime
        {
            get => createdDateTime;
            set => SetProperty(ref createdDateTime, value);
        }

        public DelegateCommand SendSwipeCardCommand { get; set; }
        public DelegateCommand PushHistorySwipeCardPageCommand { get; set; }
        public DelegateCommand SelectDriverCommand { get; set; }
        #endregion

        #region Override Methods
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Selections made on the modal combobox page that SelectDriver opens come back through
            // this event to UpdateCombobox.
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);
            InitValidation();
            // Runs after InitValidation, so the rules are attached before any data arrives.
            GetListDriver();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A missing, absent or null "Vehicle" parameter leaves the current SelectedVehicle as
            // it is.
            if (parameters != null)
            {
                if (parameters.ContainsKey("Vehicle"))
                {
                    var vehicle = parameters.GetValue<Vehicle>("Vehicle");
                    if (vehicle != null)
                    {
                        SelectedVehicle = vehicle;
                    }
                }
            }
        }

        public override void UpdateCombobox(ComboboxResponse parameters)
        {
            // Only driver picks are handled here; other combobox types are ignored. The key
            // becomes the Id, which fires the SelectedDriver callback.
            if (parameters.ComboboxType == (int)ComboboxType.Driver)
            {
                SelectedDriver = new DriverInfor()
                {
                    Id = (int)parameters.Key,
                    DisplayName = parameters.Value
                };
            }
        }
        #endregion

        #region Private Methods
        private void InitValidation()
        {
            SwipeCard.DriverName.Validations.Add(new ExpressionDangerousCharsUpdateRule<string>
            {
                DangerousChar = @"['""<>/&]",
                ValidationMessage = Resources.MobileResource.Common_Property_DangerousCharShow(Resources.MobileResource.SWIPECARD_MESSAGE_DRIVERNAME_DANGEROUSCHARS, MobileSettingHelper.ConfigDangerousCharTextBox)
            });
       
            // Allows only characters in the 0x00 to 0x7F range. Any accented letter fails, while
            // an empty string passes because of the *.
            SwipeCard.DriverName.Validations.Add(new ExpressionRule<string>
            {
                Expression = @"^[\x00-\x7F]*$",
                ValidationMessage = Resources.MobileResource.SWIPECARD_MESSAGE_DRIVERNAME_ACCENTED
            });
      

            SwipeCard.DriverLicense.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Resources.MobileResource.SWIPECARD_MESSAGE_LICENSENUMBER_REQUIRED
            });
        
            SwipeCard.DriverLicense.Validations.Add(new ExpressionDangerousCharsUpdateRule<string>
            {
                DangerousChar = @"['""<>/&]",
                ValidationMessage = Resources.MobileResource.Common_Property_DangerousCharShow(Resources.MobileResource.SWIPECARD_MESSAGE_LICENSENUMBER_DANGEROUSCHARS, MobileSettingHelper.ConfigDangerousCharTextBox)
            });
      
            // The regex rules all accept an empty string, so the required rule above is the only
            // check for a missing license.
            SwipeCard.DriverLicense.Validations.Add(new ExpressionRule<string>
            {
                Expression = @"^[\x00-\x7F]*$",
                ValidationMessage = Resources.MobileResource.SWIPECARD_MESSAGE_LICENSENUMBER_ACCENTED
            });
         
            // [^\W_] means word characters minus the underscore, that is letters and digits. For
            // example, "AB12" passes, but "AB-12" and "AB_12" both fail.
            SwipeCard.DriverLicense.Validations.Add(new ExpressionRule<string>
            {
                Expression = @"^[^\W_]*$",
                ValidationMessage = Resources.MobileResource.SWIPECARD_MESSAGE_LICENSENUMBER_NUMBERORLETTER
            });
        }

        private void GetListDriver()
        {
            // The fetch runs off the UI thread, and the callback replaces ListDriver with the
            // response. ListDriver stays empty until then.
            RunOnBackground(
               async () => await _driverService.GetListDriverByCompanyId(CurrentComanyID, 0, 0),
               response =>
               {
                   ListDriver = response;
               });
        }

        private void SelectDriver()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> comboboxRequests = new List<ComboboxRequest>();

                // Each entry keys on the driver Id and shows name and license together, for
                // example "An - B12".
                foreach (var item in ListDriver)
                {
                    comboboxRequests.Add(
                        new ComboboxRequest()
                        {
                            Key = item.Id,
                            Value = $"{item.DisplayName} - {item.DriverLicense}"
                        }
                    );
                }

                // The picker opens modally with the list, the combobox type and a title. The
                // chosen entry returns through SelectComboboxEvent, not through this call.
                await NavigationService.NavigateAsync($"{PageNames.BaseNavigationPage}/{PageNames.ComboboxPage}", new NavigationParameters
                {
                    { "dataCombobox", comboboxRequests },
                    { "ComboboxType", ComboboxType.Driver },
                    { "Title", Resources.MobileResource.SWIPECARD_LABEL_DRIVERNAME_TITLE }
                }, useModalNavigation: true);
            });
        }

        private void SendSwipeCard()
        {
            SafeExecute(async () =>
            {
                // Validation runs before the HUD is shown, so a rejected form shows only its
                // message.
                if (Validate())
                {
                    using (new HUDService())
                    {
                        // When a driver is picked, the name and license sent come from the loaded
                        // list entry with the matching Id, not from the text fields. Manual mode
                        // sends exactly what was typed.
                        SwipeCard.DriverName.Value = IsEnterNotYetDriver ? SwipeCard.DriverName.Value : ListDriver.FirstOrDefault(x => x.Id == SelectedDriver.Id).DisplayName;
                        SwipeCard.DriverLicense.Value = IsEnterNotYetDriver ? SwipeCard.DriverLicense.Value : ListDriver.FirstOrDefault(x => x.Id == SelectedDriver.Id).DriverLicense;

                        // Manual entry has no driver record, so DriverID is sent as null instead
                        // of 0.
                        int? driverId = IsEnterNotYetDriver ? default(int?) : SelectedDriver.Id;

                        SwipeCardRequest request = new SwipeCardRequest
                        {
                            CompanyID = CurrentComanyID,
                            XNCode = CurrentXNCode,
                            VehicleID = SelectedVehicle.VehicleId,
                            VehiclePlate = SelectedVehicle.VehiclePlate,
                            DriverID = driverId,
                            DriverLicense = SwipeCard.DriverLicense.Value,
                            DriverName = SwipeCard.DriverName.Value,
                            UserID = UserInfo.UserId
                        };

                        var result = await _swipeCardService.SendSwipeCard(request);

                        // Only these five codes produce a message. Success also stamps
                        // CreatedDateTime and raises IsSendSuccess for the view.
                        switch (result)
                        {
                            case ReturnCodeDriverCard.Success:
                                DisplayMessage.ShowMessageSuccess(Resources.MobileResource.SWIPECARD_MESSAGE_SUCCESS, 5000);
                                CreatedDateTime = DateTime.Now;
                                IsSendSuccess = true;
                                break;
                            case ReturnCodeDriverCard.InvalidKey:
                                DisplayMessage.ShowMessageError(Resources.MobileResource.SWIPECARD_MESSAGE_WRONGKEY, 5000);
                                break;
                            case ReturnCodeDriverCard.UnConnectDevice:
                                DisplayMessage.ShowMessageError(Resources.MobileResource.SWIPECARD_MESSAGE_DEVICENOTONLINE, 5000);
                                break;
                            case ReturnCodeDriverCard.InputValid:
                                DisplayMessage.ShowMessageError(Resources.MobileResource.SWIPECARD_MESSAGE_BADREQUEST, 5000);
                                break;
                            case ReturnCodeDriverCard.UnKnowError:
                                DisplayMessage.ShowMessageError(Resources.MobileResource.SWIPECARD_MESSAGE_UNKNOWNERROR, 5000);
                                break;
                        }
                    }
                }
            });
        }

        private bool Validate()
        {
            // The field rules run first. Both fields are checked whenever the name field passes.
            if (!SwipeCard.DriverName.Validate() || !SwipeCard.DriverLicense.Validate())
            {
                return false;
            }

            // VehicleId 0 is the empty Vehicle the field starts with, meaning no vehicle arrived
            // through navigation.
            if (SelectedVehicle.VehicleId == 0)
            {
                DisplayMessage.ShowMessageError(Resources.MobileResource.SWIPECARD_MESSAGE_VEHICLE, 5000);
                return false;
            }

            // The name is required only for manual entry. In picked-driver mode, a nonzero
            // SelectedDriver.Id is required instead, and SendSwipeCard fills in the name from the
            // list.
            if (IsEnterNotYetDriver)
            {
                if (string.IsNullOrEmpty(SwipeCard.DriverName.Value))
                {
                    DisplayMessage.ShowMessageError(Resources.MobileResource.SWIPECARD_MESSAGE_DRIVERNAME_REQUIRED, 5000);
                    return false;
                }
            }
            else if (SelectedDriver.Id == 0)
            {
                DisplayMessage.ShowMessageError(Resources.MobileResource.SWIPECARD_MESSAGE_DRIVER, 5000);
                return false;
            }

            return true;
        }

        private void PushHistorySwipeCardPage()
        {
            SafeExecute(async () =>
            {
                // Opens the swipe history as a modal page inside a new navigation page, passing no
                // parameters.
                await NavigationService.NavigateAsync($"{PageNames.BaseNavigationPage}/{PageNames.HistorySwipeCardPage}", useModalNavigation: true);
            });
        }
        #endregion
    }
}
