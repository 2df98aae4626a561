/*
 * Replaces the ticket code on a transport order passed in as "LVC". It loads the company's
 * employees and vehicles in the background, and the user picks a vehicle, drivers and staff on
 * modal combobox pages. Those picks return through event-aggregator events into UpdateCombobox and
 * UpdateMultiCombobox, which write into TransportOrderReplace. Confirming validates the fields and
 * the photo, reads the vehicle's position, sends a ReplaceTicketCodeCommand, and on success
 * navigates back with IsUpdateTransportOrder. InitValidation must run before any
 * TransportOrderReplace field is set, because it replaces those fields with new objects.
 */
using BriviRel.Common;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity.TransportOrder;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// PhotoPath, the vehicle coordinates and GetCurrentVehiclePosition come from the base class;
    /// this class only reads and validates them.
    /// </summary>
    public class ReplaceOrderViewModel : ImageProcessingViewModel
    {
        private TransportOrderResponse _lvc;
        public TransportOrderResponse LVC
        {
            get => _lvc;
            set => SetProperty(ref _lvc, value);
        }

        private TransportOrderStatusEnum _currentUpdateStatus = TransportOrderStatusEnum.DangThucHien;
        public TransportOrderStatusEnum CurrentUpdateStatus
        {
            get => _currentUpdateStatus;
            set => SetProperty(ref _currentUpdateStatus, value);
        }

        /// <summary>
        /// Built at construction so it is never null. Its validatable members are recreated by
        /// InitValidation.
        /// </summary>
        private TransportOrderReplace transportOrderReplace = new TransportOrderReplace();
        public TransportOrderReplace TransportOrderReplace
        {
            get => transportOrderReplace;
            set => SetProperty(ref transportOrderReplace, value);
        }

        public ICommand SelectUploadImageCommand { get; private set; }
        public ICommand SelectVehicleCommand { get; private set; }
        public ICommand SelectDriverCommand { get; private set; }
        public ICommand SelectStaffCommand { get; private set; }
        public ICommand DeleteSelectedUploadImage { get; private set; }
        public ICommand ViewCurrentImageCommand { get; private set; }
        public ICommand ConfirmReplaceOrderCommand { get; private set; }
        public ICommand ShowHelpImage { get; private set; }

        /// <summary>
        /// Caches filled by GetListEmployee and GetListVehicle. They supply the picker pages, and
        /// ListVehicle also resolves the key returned by the vehicle picker.
        /// </summary>
        List<EmployeeResponse> ListStaff = new List<EmployeeResponse>();
        List<EmployeeResponse> ListDriver = new List<EmployeeResponse>();
        List<VehicleResponse> ListVehicle = new List<VehicleResponse>();

        public ReplaceOrderViewModel(INavigationService navigationService, 
            ITransportOrderService transportOrderService)
            :base(navigationService, transportOrderService)
        {
            SelectUploadImageCommand = new DelegateCommand(ExecuteSelectImage);
            SelectDriverCommand = new DelegateCommand(SelectDriver);
            SelectVehicleCommand = new DelegateCommand(SelectVehicle);
            SelectStaffCommand = new DelegateCommand(SelectStaff);
            DeleteSelectedUploadImage = new DelegateCommand(ExecuteDeleteImage);
            ViewCurrentImageCommand = new DelegateCommand(ExecuteViewCurrentImage);
            ConfirmReplaceOrderCommand = new DelegateCommand(ExecuteReplaceOrder);
            ShowHelpImage = new DelegateCommand(ShowUserHelpImage);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Must precede the LVC assignment below, since it replaces NumberOfPassenger with a
            // fresh object; in the other order the customer count would be lost.
            InitValidation();
            // Selections made on the combobox pages arrive through these events. The matching
            // Unsubscribe calls are in OnDestroy.
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);
            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Subscribe(UpdateMultiCombobox);

            if (parameters.TryGetValue("LVC", out TransportOrderResponse lvc))
            {
                LVC = lvc;
                transportOrderReplace.NumberOfPassenger.Value = lvc.CustomerNumber;
                CurrentUpdateStatus = TransportOrderStatusEnum.DangThucHien;

            }

            // Both loads start without being awaited, so a picker opened early shows whatever has
            // loaded by then, possibly nothing.
            GetListEmployee();
            GetListVehicle();
        }

        /// <summary>
        /// Removes the same handlers subscribed in Initialize, so a destroyed page stops receiving
        /// combobox selections.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            EventAggregator.GetEvent<SelectComboboxEvent>().Unsubscribe(UpdateCombobox);
            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Unsubscribe(UpdateMultiCombobox);
        }

        /// <summary>
        /// Only vehicle selections are handled here; other combobox types are ignored.
        /// </summary>
        public override void UpdateCombobox(ComboboxResponse param)
        {
            if (param.ComboboxType == (int)CombobxListTransportOrderlistType.Vehicle)
            {
                // The returned key must match a vehicle in ListVehicle, because First throws when
                // none matches.
                TransportOrderReplace.Vehicle.Value = ListVehicle.First(x => x.Fk_VehicleID == (Guid)param.Key);
            }
        }
        /// <summary>
        /// Each returned key/value pair becomes an EmployeeResponse with only the ID and name set.
        /// For example, picks "A" and "B" give two entries and the name text "A, B". A null or
        /// empty result clears the selection. DriverName is a validated field, while StaffName is
        /// plain text.
        /// </summary>
        public override void UpdateMultiCombobox(ComboboxMultiResponse param)
        {
            if (param.ComboboxType == (int)CombobxMultiListTransportOrderlistType.Driver)
            {
                var list = param.ListData;
                if (list != null && list.Count > 0)
                {
                    var listDriver = new List<EmployeeResponse>();
                    foreach (var item in list)
                    {
                        listDriver.Add(new EmployeeResponse
                        {
                            EmployeeID = (Guid)item.Key,
                            EmployeeName = item.Value.ToString()
                        });
                    }
                    TransportOrderReplace.Driver = listDriver;
                    TransportOrderReplace.DriverName.Value = string.Join(", ", listDriver.Select(x => x.EmployeeName));
                }
                else
                {
                    TransportOrderReplace.Driver = new List<EmployeeResponse>();
                    TransportOrderReplace.DriverName.Value = "";
                }
            }
            else if (param.ComboboxType == (int)CombobxMultiListTransportOrderlistType.Staff)
            {
                var list = param.ListData;
                if (list != null && list.Count > 0)
                {
                    var listStaff = new List<EmployeeResponse>();
                    foreach (var item in list)
                    {
                        listStaff.Add(new EmployeeResponse
                        {
                            EmployeeID = (Guid)item.Key,
                            EmployeeName = item.Value.ToString()
                        });
                    }
                    TransportOrderReplace.Staff = listStaff;
                    TransportOrderReplace.StaffName = string.Join(", ", listStaff.Select(x => x.EmployeeName));
                }
                else
                {
                    TransportOrderReplace.Staff = new List<EmployeeResponse>();
                    TransportOrderReplace.StaffName = "";
                }
            }
        }

        /// <summary>
        /// Opens the default ticket-code help picture in the same photo browser used for history
        /// images, with the Android-only close handler.
        /// </summary>
        public void ShowUserHelpImage()
        {
            SafeExecute(() =>
            {
                var photos = new List<Photo>();

                photos.Add(new Photo()
                {
                    URL = MobileSettingHelper.UrlTicketCodeHelpDefault
                });

                if (Device.RuntimePlatform == Device.Android)
                {
                    new PhotoBrowser
                    {
                        Photos = photos,
                        ActionButtonPressed = (index) =>
                        {
                            PhotoBrowser.Close();
                        },
                        EnableGrid = true
                    }.Show();
                }
                else
                {
                    new PhotoBrowser
                    {
                        Photos = photos,
                        ActionButtonPressed = null,
                        EnableGrid = true
                    }.Show();
                }
            });
        }

        private void GetListEmployee()
        {
            RunOnBackground(
            async () =>
            {
                return await _transportOrderService.GetListEmployee(CurrentComanyID);
            },
            lst =>
            {
                if (lst != null && lst.Count > 0)
                {
                    // Drivers are the employees whose EmployeeType equals the Driver enum value;
                    // the staff list keeps every employee, drivers included. A null or empty
                    // response leaves both lists as they were.
                    ListDriver = lst.Where(x => x.EmployeeType == (int)CombobxListTransportOrderlistType.Driver).ToList();
                    ListStaff = lst.ToList();
                }
            });
        }

        private void GetListVehicle()
        {
            RunOnBackground(
            async () =>
            {
                var req = new VehicleRequest
                {
                    Fk_CompanyID = CurrentComanyID,
                    UserID=UserInfo.UserId,
                    AppID=(int)App.AppType
                };
                return await _transportOrderService.GetListVehicle(req);
            },
            lst =>
            {
                if (lst != null && lst.Count > 0)
                {
                    // The vehicle cache is replaced only by a non-empty result, so an empty
                    // response keeps the previous list.
                    ListVehicle = lst;
                }
            });
        }

        /// <summary>
        /// Creates the validated fields and attaches rules. The ticket number is required, at most
        /// 20 characters, and checked against the dangerous-character pattern. The photo and driver
        /// names are required. Vehicle and passenger count have no rules here and are checked by
        /// hand in ValidatorField.
        /// </summary>
        private void InitValidation()
        {
            TransportOrderReplace.TicketCodeNumber = new ValidatableObject<string>();
            TransportOrderReplace.Vehicle = new ValidatableObject<VehicleResponse>();
            TransportOrderReplace.DriverName = new ValidatableObject<string>();
            TransportOrderReplace.NumberOfPassenger = new ValidatableObject<int>();

            TransportOrderReplace.TicketCodeNumber.Validations.Add(new IsNotNullOrEmptyRule<string>()
            {
                ValidationMessage = MobileResource.TransportOrderLising_Title_Combobox_OrderSymbol_Replace_Required_Validator
            });
            PhotoPath.Validations.Add(new IsNotNullOrEmptyRule<string>()
            {
                ValidationMessage = MobileResource.TransportOrder_Message_NeedPhoto
            });
            TransportOrderReplace.TicketCodeNumber.Validations.Add(new MaxLengthRule<string>()
            {
                ValidationMessage = MobileResource.TransportOrderLising_Title_Combobox_OrderSymbol_Replace_Validator,
                MaxLenght = 20
            });
            TransportOrderReplace.TicketCodeNumber.Validations.Add(new ExpressionDangerousCharsUpdateRule<string>()
            {
                DangerousChar = "['\"<>/&-,.]",
                ValidationMessage = MobileResource.Common_Property_DangerousChars(MobileResource.TransportOrderLising_Ticket_Number_Replace)
            });
            TransportOrderReplace.DriverName.Validations.Add(new IsNotNullOrEmptyRule<string>()
            {
                ValidationMessage = MobileResource.TransportOrderLising_Title_Combobox_Driver_Validator
            });
        }

        /// <summary>
        /// Every check runs before the results are combined, not short-circuited, so all invalid
        /// fields show their errors in one pass.
        /// </summary>
        private bool ValidatorField()
        {
            // Validate runs the rules added in InitValidation and sets each field's error state.
            bool isValid = TransportOrderReplace.TicketCodeNumber.Validate();
            bool isDriverValid = TransportOrderReplace.DriverName.Validate();
            bool isImageValid = PhotoPath.Validate();

            bool isVehicleValid = true;
            bool numberOfPassengerValidation = true;
            // A vehicle counts as chosen only when it has a non-empty PrivateCode.
            if (TransportOrderReplace.Vehicle == null || TransportOrderReplace.Vehicle.Value == null || string.IsNullOrEmpty(TransportOrderReplace.Vehicle.Value.PrivateCode))
            {
                TransportOrderReplace.Vehicle.IsNotValid = true;
                TransportOrderReplace.Vehicle.ErrorFirst = MobileResource.TransportOrderLising_Title_Combobox_Vehicle_Replace_Validator;
                isVehicleValid = false;
            }
            else
            {
                TransportOrderReplace.Vehicle.IsNotValid = false;
                TransportOrderReplace.Vehicle.ErrorFirst = string.Empty;
                isVehicleValid = true;
            }

            // The range is 0 to 100 inclusive. For example, 100 passes and 101 fails with the
            // message formatted with 0 and 100.
            if (TransportOrderReplace.NumberOfPassenger.Value < 0 || TransportOrderReplace.NumberOfPassenger.Value > 100)
            {
                TransportOrderReplace.NumberOfPassenger.IsNotValid = true;
                TransportOrderReplace.NumberOfPassenger.ErrorFirst = string.Format(MobileResource.TransportOrder_Message_NumberOfPassengerInvalid, 0, 100);
                numberOfPassengerValidation = false;
            }
            else
            {
                TransportOrderReplace.NumberOfPassenger.IsNotValid = false;
                TransportOrderReplace.NumberOfPassenger.ErrorFirst = string.Empty;
                numberOfPassengerValidation = true;
            }

            // The photo has no inline error on the form, so its first error is shown as a
            // five-second message.
            if (!isImageValid)
            {
                DisplayMessage.ShowMessageError(PhotoPath.ErrorFirst, 5000);
            }
            return isImageValid && isValid && isDriverValid && isVehicleValid && numberOfPassengerValidation;
        }

        /// <summary>
        /// Runs validation, shows the progress HUD, encodes the photo, reads the vehicle position,
        /// sends the replace request and navigates back on success. Nothing happens beyond the
        /// validation messages when ValidatorField fails.
        /// </summary>
        private void ExecuteReplaceOrder()
        {
            SafeExecute(async () =>
            {
                if (ValidatorField())
                {
                    DependencyService.Get<IHUDProvider>().DisplayProgress("");
                    LVC.TicketCodeStatus = TransportOrderStatusEnum.DangThucHien;
                    // PhotoPath.Value is passed with 2097152 (2 × 1024 × 1024) as the size
                    // argument; the result is sent as Base64ImageString.
                    var image = BriviRel.Core.Helpers.ImageHelper.ResizeImageToBase64(PhotoPath.Value, 2097152L);
                    // Fills CurrentLatVehicle and CurrentLngVehicle for the chosen vehicle's plate
                    // before the request is built.
                    GetCurrentVehiclePosition(TransportOrderReplace.Vehicle.Value.VehiclePlate);
                    // When neither coordinate is available, the HUD is dismissed, the user is
                    // asked to enable geolocation, the parameterless position lookup is started,
                    // and the submit stops. The user must confirm again.
                    if (!CurrentLatVehicle.HasValue && !CurrentLngVehicle.HasValue)
                    {
                        DependencyService.Get<IHUDProvider>().Dismiss();
                        await PageDialog.DisplayAlertAsync(MobileResource.TransportOrder_CommonMessageTitle_EnableGeolocation, 
                            MobileResource.TransportOrder_CommonMessage_EnableGeolocation, MobileResource.Common_Button_OK);
                        GetCurrentVehiclePosition();
                        return;
                    }    
                    // Drivers and staff are sent as ID lists taken from the picker results.
                    // Latitude and longitude are narrowed to float.
                    var request = new ReplaceTicketCodeCommand()
                    {
                        AppId = (int)App.AppType,
                        TicketCodeNumber = TransportOrderReplace.TicketCodeNumber.Value,
                        Pk_TicketCodeID = LVC.Pk_TicketCodeId,
                        Base64ImageString = PhotoPath.Value == string.Empty ? "" : image,
                        NumberOfPassenger = TransportOrderReplace.NumberOfPassenger.Value,
                        Latitude = (float)CurrentLatVehicle.Value,
                        Longitude = (float)CurrentLngVehicle.Value,
                        TicketCodeStatus = TransportOrderStatusEnum.DangThucHien,
                        UserID = UserInfo.UserId,
                        Fk_VehicleID = TransportOrderReplace.Vehicle.Value.Fk_VehicleID,
                        ListOfDriver = TransportOrderReplace.Driver.Select(x => x.EmployeeID).ToList(),
                        ListOfSubDriver = TransportOrderReplace.Staff.Select(x => x.EmployeeID).ToList(),
                        Fk_CompanyID = CurrentComanyID                        
                    };
                    var response = await _transportOrderService.UpdateReplaceOrder(request);

                    // On success the previous page receives IsUpdateTransportOrder = true and a
                    // five-second confirmation is shown. A failed response shows its error key
                    // resolved through MobileResource.Get. A null response shows nothing.
                    if (response != null && response.IsSuccess)
                    {
                        await NavigationService.GoBackAsync(new NavigationParameters
                        {
                            { "IsUpdateTransportOrder", true }
                        });
                        DisplayMessage.ShowMessageInfo(MobileResource.TransportOrder_Message_Updated, 5000);
                    }
                    else if (response != null)
                    {
                        DisplayMessage.ShowMessageError(MobileResource.Get(response.Error), 5000);
                    }
                    // Reached after either outcome, so the HUD is closed whether or not the update
                    // succeeded.
                    DependencyService.Get<IHUDProvider>().Dismiss();

                }
            });
        }

        /// <summary>
        /// Offers only employees typed as drivers and pre-checks the currently selected driver IDs.
        /// The page's result comes back through SelectMultiComboboxEvent into UpdateMultiCombobox.
        /// </summary>
        private void SelectDriver()
        {
            TryExecute(async () =>
            {
                var dataCombobox = new List<ComboboxRequest>();
                foreach (var emp in ListDriver.Where(emp => Convert.ToInt16(emp.EmployeeType) == (int)CombobxListTransportOrderlistType.Driver))
                {
                    dataCombobox.Add(new ComboboxRequest() { Key = emp.EmployeeID, Value = emp.EmployeeName });
                }
                // An empty array means no driver is pre-selected when none has been chosen yet.
                var selects = new object[] { };
                if (TransportOrderReplace.Driver != null && TransportOrderReplace.Driver.Count > 0)
                {
                    selects = TransportOrderReplace.Driver.Select(x => (object)x.EmployeeID).ToArray();
                }
                var param = new NavigationParameters
                {
                    { "dataCombobox", dataCombobox },
                    { "ComboboxType", (int)CombobxMultiListTransportOrderlistType.Driver },
                    { "Title", MobileResource.TransportOrderLising_Title_Combobox_Driver },
                    { "SelectedDatas", selects }
                };
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxMultiSelectPage", param, useModalNavigation: true, animated: true);
            });
        }

        /// <summary>
        /// Offers every loaded employee as staff and pre-checks the current staff IDs. The result
        /// returns through the same multi-select event, tagged with the Staff type.
        /// </summary>
        private void SelectStaff()
        {
            TryExecute(async () =>
            {
                var dataCombobox = new List<ComboboxRequest>();
                foreach (var emp in ListStaff)
                {
                    dataCombobox.Add(new ComboboxRequest() { Key = emp.EmployeeID, Value = emp.EmployeeName });
                }
                var selects = new object[] { };
                if (TransportOrderReplace.Staff != null && TransportOrderReplace.Staff.Count > 0)
                {
                    selects = TransportOrderReplace.Staff.Select(x => (object)x.EmployeeID).ToArray();
                }
                var param = new NavigationParameters
                {
                    { "dataCombobox", dataCombobox },
                    { "ComboboxType", (int)CombobxMultiListTransportOrderlistType.Staff },
                    { "Title", MobileResource.TransportOrderLising_Title_Combobox_Staff },
                    { "SelectedDatas", selects }
                };
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxMultiSelectPage", param, useModalNavigation: true, animated: true);
            });
        }

        /// <summary>
        /// Single-select picker labelled by PrivateCode and keyed by Fk_VehicleID, with no
        /// pre-selection. The chosen key returns through SelectComboboxEvent to UpdateCombobox.
        /// </summary>
        private void SelectVehicle()
        {
            TryExecute(async () =>
            {
                var dataCombobox = new List<ComboboxRequest>();
                foreach (var emp in ListVehicle)
                {
                    dataCombobox.Add(new ComboboxRequest() { Key = emp.Fk_VehicleID, Value = emp.PrivateCode });
                }
                var param = new NavigationParameters
                {
                    { "dataCombobox", dataCombobox },
                    { "ComboboxType", (int)CombobxListTransportOrderlistType.Vehicle },
                    { "Title", MobileResource.TransportOrderLising_Title_Combobox_Vehicle }
                };
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", param, useModalNavigation: true, animated: true);
            });
        }    
    }

}
