/*
 * Drives a page for creating or editing a transport order held in one shared TransportOrder
 * object. Initialize builds the validation objects, copies an existing order into them when one is
 * passed in, subscribes to picker result events and starts loading order types, routes, employees
 * and vehicles. Each Select command opens a picker page with a numeric type code. The picked value
 * comes back through the event aggregator to UpdateCombobox, UpdateMultiCombobox or
 * UpdateDateTime, which switch on that same code to decide which field to set. Save and Publish
 * validate the fields, call Add or Update depending on whether the order already has a key, and
 * navigate back; OnDestroy removes the event handlers.
 */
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
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Every picker callback and the save path read and write the single TransportOrder kept here.
    /// The lookup lists are filled asynchronously and stay empty until their fetch returns a
    /// non-empty result.
    /// </summary>
    public class CreateNewTransportOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Used for every lookup fetch and for the final Add or Update call.
        /// </summary>
        private readonly ITransportOrderService _transportOrderService;

        /// <summary>
        /// Starts true and is set false only in Initialize when an existing order is passed in.
        /// While true, the first order type and the current user as driver are preselected once
        /// their lists load.
        /// </summary>
        bool isAdd = true;
        /// <summary>
        /// Created at construction so that InitValidation and the Select commands can dereference
        /// it before any navigation parameters arrive.
        /// </summary>
        TransportOrder transportOrder = new TransportOrder();

        public CreateNewTransportOrderViewModel(INavigationService navigationService,
            ITransportOrderService transportOrderService) : base(navigationService)
        {
            _transportOrderService = transportOrderService;

            // Each Select command opens a picker page and passes a numeric ComboboxType or
            // PickerType. The matching Update handler later switches on that number, so both sides
            // must keep the same codes.
            SelectOrderTypeCommand = new DelegateCommand(SelectOrderType);
            SelectRouteCommand = new DelegateCommand(SelectRoute);
            SelectFromAddressCommand = new DelegateCommand(SelectFromAddress);
            SelectToAddressCommand = new DelegateCommand(SelectToAddress);
            SelectFromDateCommand = new DelegateCommand(SelectFromDate);
            SelectToDateCommand = new DelegateCommand(SelectToDate);
            SelectDriverCommand = new DelegateCommand(SelectDriver);
            SelectStaffCommand = new DelegateCommand(SelectStaff);
            SelectVehicleCommand = new DelegateCommand(SelectVehicle);
            // Save and Publish both end in Save; the flag passed there decides whether a summary
            // of the order is sent back to the previous page.
            SaveCommand = new DelegateCommand(SaveButton);
            PublishCommand = new DelegateCommand(PublishButton);

            ShowHelpImage = new DelegateCommand(ShowUserHelpImage);
        }

        /// <summary>
        /// Set through SetProperty so that bindings see the switch to edit mode made in Initialize.
        /// </summary>
        public bool IsAdd
        {
            get
            {
                return isAdd;
            }
            set { SetProperty(ref isAdd, value); }
        }

        public TransportOrder TransportOrder
        {
            get
            {
                return transportOrder;
            }
            set { SetProperty(ref transportOrder, value); }
        }

        public ICommand SelectOrderTypeCommand { get; private set; }
        public ICommand SelectRouteCommand { get; private set; }
        public ICommand SelectFromAddressCommand { get; private set; }
        public ICommand SelectToAddressCommand { get; private set; }
        public ICommand SelectFromDateCommand { get; private set; }
        public ICommand SelectToDateCommand { get; private set; }
        public ICommand SelectDriverCommand { get; private set; }
        public ICommand SelectStaffCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }
        public ICommand PublishCommand { get; private set; }
        public ICommand SelectVehicleCommand { get; private set; }

        public ICommand ShowHelpImage { get; private set; }

        /// <summary>
        /// Order of steps matters here. Validation objects are created first, then an existing
        /// order may fill them, and the event handlers are attached before the lookup fetches
        /// start.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // InitValidation replaces TicketCodeNumber, Vehicle, Route, Date and DriverName with
            // fresh objects. It must run before the edit branch writes their Value members, or
            // those values would be discarded.
            InitValidation();

            // When the navigation parameters carry a TransportOrderResponse under this key, the
            // page switches to edit mode and copies the response field by field into the shared
            // order.
            if (parameters.TryGetValue("LVC", out TransportOrderResponse transportOrder))
            {
                // A non-empty key here is what later makes Save call Update instead of Add.
                TransportOrder.Pk_TicketCodeId = transportOrder.Pk_TicketCodeId;
                // This route carries only an ID and a name, with no landmark list. GetListRoute
                // later swaps it for the full route with the same RouteID from the loaded list.
                TransportOrder.Route.Value = new RouteResponse()
                {
                    RouteID = transportOrder.Fk_RouteID,
                    RouteName = transportOrder.RouteName
                };
                TransportOrder.OrderType = new TicketCodeTypeResponse()
                {
                    Id = transportOrder.Fk_TicketCodeTypeID,
                    Name = transportOrder.TicketCodeTypeName
                };
                TransportOrder.TicketCodeNumber.Value = transportOrder.TicketCodeNumber;
                // Direction is copied only for the start address, because Add and Update take the
                // order's direction from FromAddress.
                TransportOrder.FromAddress = new LandMarkRouteResponse()
                {
                    LandmarkID = transportOrder.StartLandmarkID,
                    LandmarkName = transportOrder.StartLandmarkName,
                    Direction = transportOrder.Direction
                };
                TransportOrder.ToAddress = new LandMarkRouteResponse()
                {
                    LandmarkID = transportOrder.EndLandmarkID,
                    LandmarkName = transportOrder.EndLandmarkName
                };
                // The driver and staff lists are taken over as received. Their display names are
                // set separately below from the response's name fields.
                TransportOrder.Staff = transportOrder.ListOfSubDriver;
                TransportOrder.Driver = transportOrder.ListOfDriver;

                TransportOrder.Vehicle.Value = new VehicleResponse()
                {
                    Fk_VehicleID = transportOrder.Fk_VehicleID,
                    PrivateCode = transportOrder.PrivateCode,
                    Seat = transportOrder.VehicleSeat
                };

                TransportOrder.FromDate = transportOrder.StartTimeSchedule;
                TransportOrder.ToDate = transportOrder.EndTimeSchedule;

                TransportOrder.DriverName.Value = transportOrder.DriverName;
                TransportOrder.StaffName = transportOrder.DriverAssistantName;
                TransportOrder.Date = new ValidatableObject<DateTime>();
                IsAdd = false;
                Title = MobileResource.CreateNewTransportOrder_Title_Edit;
            }
            else
                Title = MobileResource.CreateNewTransportOrder_Title;
            // Picker pages report back through these events. Each handler is removed again in
            // OnDestroy, so a destroyed page stops receiving selections.
            EventAggregator.GetEvent<SelectDateTimeEvent>().Subscribe(UpdateDateTime);
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);
            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Subscribe(UpdateMultiCombobox);
            // Each fetch fills its list only when it returns data; until then the matching picker
            // opens with no entries.
            GetListOrderType();
            GetListRoute();
            GetListEmployee();
            GetListVehicle();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribes with the same method groups that Initialize subscribed, so each handler
            // is detached.
            EventAggregator.GetEvent<SelectDateTimeEvent>().Unsubscribe(UpdateDateTime);
            EventAggregator.GetEvent<SelectComboboxEvent>().Unsubscribe(UpdateCombobox);
            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Unsubscribe(UpdateMultiCombobox);
        }

        /// <summary>
        /// Shows one picture from the configured help URL inside SafeExecute. Only the Android
        /// branch attaches an action button handler, which closes the browser; other platforms pass
        /// null.
        /// </summary>
        private void ShowUserHelpImage()
        {
            SafeExecute(() =>
            {
                var photos = new List<Photo>();
                photos.Add(new Photo
                {
                    URL = MobileSettingHelper.UrlTicketCodeHelpDefault
                });

                if (Device.RuntimePlatform == Device.Android)
                {
                    new PhotoBrowser
                    {
                        Photos = photos,
                        ActionButtonPressed = (index) => { PhotoBrowser.Close(); },
                        EnableGrid = true
                    }.Show();
                    return;
                }

                new PhotoBrowser
                {
                    Photos = photos,
                    ActionButtonPressed = null,
                    EnableGrid = true
                }.Show();
            });
        }

        /// <summary>
        /// The lookup lists start empty, so a Select command opened before loading finishes builds
        /// an empty picker. Each list is replaced as a whole when its fetch returns a non-empty
        /// result.
        /// </summary>
        List<TicketCodeTypeResponse> ListOrderType = new List<TicketCodeTypeResponse>();
        List<RouteResponse> ListRoute = new List<RouteResponse>();
        List<EmployeeResponse> ListStaff = new List<EmployeeResponse>();
        List<EmployeeResponse> ListDriver = new List<EmployeeResponse>();
        List<VehicleResponse> ListVehicle = new List<VehicleResponse>();

        /// <summary>
        /// The second lambda handles the list the fetch returns. A null or empty result leaves
        /// ListOrderType as it was.
        /// </summary>
        private void GetListOrderType()
        {
            RunOnBackground(async () =>
            {
                return await _transportOrderService.GetListTicketCodeType();
            }, lst =>
            {
                if (lst != null && lst.Count > 0)
                {
                    ListOrderType = lst;
                    // Only a new order gets the first type as its default. In edit mode the type
                    // copied from the existing order is kept.
                    if (IsAdd)
                    {
                        TransportOrder.OrderType = lst.FirstOrDefault();
                    }
                }
            });
        }

        private void GetListRoute()
        {
            RunOnBackground(async () =>
            {
                // Routes are requested for CurrentComanyID and the current app type.
                return await _transportOrderService.GetListRoute(CurrentComanyID, (int)App.AppType);
            }, lst =>
            {
                if (lst != null && lst.Count > 0)
                {
                    ListRoute = lst;

                    // In edit mode the route holds only an ID and a name. Replacing it with the
                    // matching list entry gives the address pickers its LandMarkRoutes. If no
                    // entry matches, Find returns null and the route is cleared. In add mode
                    // Route.Value is still null, so nothing happens.
                    if (TransportOrder.Route.Value != null)
                    {
                        TransportOrder.Route.Value = ListRoute.Find(x => x.RouteID == TransportOrder.Route.Value.RouteID);
                    }
                }
            });
        }

        private void GetListEmployee()
        {
            RunOnBackground(async () =>
            {
                return await _transportOrderService.GetListEmployee(CurrentComanyID);
            }, lst =>
            {
                if (lst != null && lst.Count > 0)
                {
                    // Drivers are the employees with EmployeeType 1, while staff is every returned
                    // employee, drivers included.
                    ListDriver = lst.Where(x => x.EmployeeType == 1).ToList();
                    ListStaff = lst.ToList();

                    //auto tài xế
                    if (IsAdd)
                    {
                        // The current user is looked up in the full employee list, not only among
                        // drivers. When found, that employee becomes the only driver.
                        if (lst.Any(x => x.UserIDClient == UserInfo.UserId))
                        {
                            var drivers = new List<EmployeeResponse>();
                            var driver = lst.FirstOrDefault(x => x.UserIDClient == UserInfo.UserId);
                            drivers.Add(driver);

                            TransportOrder.Driver = drivers;
                            // string.Join over a single string yields just that name. DriverName
                            // then matches what the driver multi-select would produce for one
                            // choice.
                            TransportOrder.DriverName.Value = string.Join(", ", driver.EmployeeName);
                        }
                    }
                }
            });
        }

        private void GetListVehicle()
        {
            // The request carries the company, the current user and the app type. A null or empty
            // result keeps the previous vehicle list.
            RunOnBackground(async () =>
            {
                VehicleRequest vehicleRequest = new VehicleRequest
                {
                    Fk_CompanyID = CurrentComanyID,
                    UserID = UserInfo.UserId,
                    AppID = (int)App.AppType
                };
                return await _transportOrderService.GetListVehicle(vehicleRequest);
            }, lst =>
            {
                if (lst != null && lst.Count > 0)
                {
                    ListVehicle = lst;
                }
            });
        }

        /// <summary>
        /// Handles single-choice picker results. ComboboxType matches the code sent by the Select
        /// command: 1 order type, 2 route, 3 start address, 4 end address, 7 vehicle; any other
        /// code changes nothing. param.Key is cast to Guid in every branch.
        /// </summary>
        public override void UpdateCombobox(ComboboxResponse param)
        {
            if (param.ComboboxType == 1)
            {
                // Builds a new type from the key and the display text rather than looking it up in
                // ListOrderType.
                TransportOrder.OrderType = new TicketCodeTypeResponse()
                {
                    Id = (Guid)param.Key,
                    Name = param.Value.ToString(),
                };
            }
            else if (param.ComboboxType == 2)
            {
                var route = ListRoute.FirstOrDefault(x => x.RouteID == (Guid)param.Key);
                TransportOrder.Route.Value = route;
                
                // Picking a route presets both ends from Direction 1. The start is the stop with
                // OrderInRoute 1, and the end is the Direction 1 stop with the highest
                // OrderInRoute. With Direction 1 stops ordered 1, 2, 3, the start is stop 1 and
                // the end is stop 3. The new addresses copy only ID and name.
                if (TransportOrder.Route.Value.LandMarkRoutes != null && TransportOrder.Route.Value.LandMarkRoutes.Count > 0)
                {
                    var fromAddress = route.LandMarkRoutes.FirstOrDefault(x => x.Direction == 1 && x.OrderInRoute == 1);
                    if (fromAddress != null)
                        TransportOrder.FromAddress = new LandMarkRouteResponse()
                        {
                            LandmarkID = fromAddress.LandmarkID,
                            LandmarkName = fromAddress.LandmarkName
                        };

                    var toAddress = route.LandMarkRoutes
                        .FirstOrDefault(x => x.Direction == 1 && x.OrderInRoute ==
                        route.LandMarkRoutes.Where(y => y.Direction == 1).Max(z => z.OrderInRoute));
                    if (toAddress != null)
                        TransportOrder.ToAddress = new LandMarkRouteResponse()
                        {
                            LandmarkID = toAddress.LandmarkID,
                            LandmarkName = toAddress.LandmarkName
                        };
                }
            }
            else if (param.ComboboxType == 3)
            {
                RouteResponse route = TransportOrder.Route.Value;
                // The start must be a landmark with the chosen key at OrderInRoute 1. If none
                // matches, FromAddress becomes null and the end is left as it was. If the start
                // has Direction 2 and Direction 2 stops run 1 to 4, the end becomes Direction 2
                // stop 4.
                TransportOrder.FromAddress = route.LandMarkRoutes.FirstOrDefault(x => x.LandmarkID == (Guid)param.Key && x.OrderInRoute == 1);
                if (TransportOrder.FromAddress != null)
                {
                    if (TransportOrder.FromAddress.LandmarkID != Guid.Empty)
                    {
                        // The end is taken from the start's Direction. The maximum OrderInRoute is
                        // taken within that Direction only.
                        TransportOrder.ToAddress = route.LandMarkRoutes.FirstOrDefault(x => x.Direction == TransportOrder.FromAddress.Direction && x.OrderInRoute == route.LandMarkRoutes.Where(y => y.Direction == TransportOrder.FromAddress.Direction).Max(z => z.OrderInRoute));
                    }
                }
            }
            else if (param.ComboboxType == 4)
            {
                RouteResponse route = TransportOrder.Route.Value;
                // The end must match the key and sit at the highest OrderInRoute across all
                // directions of the route. With Direction 1 ending at 3 and Direction 2 at 5, only
                // stops at OrderInRoute 5 qualify. The start then becomes stop 1 of the end's
                // direction. Without a match ToAddress is null and the start stays.
                TransportOrder.ToAddress = route.LandMarkRoutes.FirstOrDefault(x => x.LandmarkID == (Guid)param.Key && x.OrderInRoute == route.LandMarkRoutes.Max(y => y.OrderInRoute));
                if (TransportOrder.ToAddress != null)
                {
                    if (TransportOrder.ToAddress.LandmarkID != Guid.Empty)
                    {
                        TransportOrder.FromAddress = route.LandMarkRoutes.FirstOrDefault(x => x.Direction == TransportOrder.ToAddress.Direction && x.OrderInRoute == 1);
                    }
                }
            }
            else if (param.ComboboxType == 7)
            {
                // First throws InvalidOperationException when no vehicle in ListVehicle has the
                // picked key.
                TransportOrder.Vehicle.Value = ListVehicle.First(x => x.Fk_VehicleID == (Guid)param.Key);
            }
        }

        /// <summary>
        /// Handles multi-select results: code 5 sets drivers and code 6 sets staff. Each picked
        /// pair becomes an EmployeeResponse with only ID and name, and the names are joined with ",
        /// " for display, so picks "A" and "B" give "A, B".
        /// </summary>
        public override void UpdateMultiCombobox(ComboboxMultiResponse param)
        {
            if (param.ComboboxType == 5)
            {
                var listKeys = param.ListData;
                if (listKeys != null && listKeys.Count > 0)
                {
                    List<EmployeeResponse> select = new List<EmployeeResponse>();
                    foreach (var item in listKeys)
                    {
                        select.Add(new EmployeeResponse()
                        {
                            EmployeeID = (Guid)item.Key,
                            EmployeeName = item.Value.ToString()
                        });
                    }
                    TransportOrder.Driver = select;
                    TransportOrder.DriverName.Value = string.Join(", ", select.Select(x => x.EmployeeName));
                }
                else
                {
                    // A null or empty selection clears the drivers. The empty DriverName then
                    // fails its not-empty rule on save.
                    TransportOrder.Driver = new List<EmployeeResponse>();
                    TransportOrder.DriverName.Value = "";
                }
            }
            else if (param.ComboboxType == 6)
            {
                var listKeys = param.ListData;
                if (listKeys != null && listKeys.Count > 0)
                {
                    List<EmployeeResponse> select = new List<EmployeeResponse>();
                    foreach (var item in listKeys)
                    {
                        select.Add(new EmployeeResponse()
                        {
                            EmployeeID = (Guid)item.Key,
                            EmployeeName = item.Value.ToString()
                        });
                    }
                    TransportOrder.Staff = select;
                    TransportOrder.StaffName = string.Join(", ", select.Select(x => x.EmployeeName));
                }
                else
                {
                    // Staff may be empty; StaffName is a plain string with no validation rule.
                    TransportOrder.Staff = new List<EmployeeResponse>();
                    TransportOrder.StaffName = "";
                }
            }
        }

        /// <summary>
        /// Builds key and value pairs from the loaded types and opens the single-choice picker with
        /// code 1. The choice returns through UpdateCombobox.
        /// </summary>
        private void SelectOrderType()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> comboboxRequest = new List<ComboboxRequest>();
                foreach (var item in ListOrderType)
                {
                    comboboxRequest.Add(new ComboboxRequest
                    {
                        Key = item.Id,
                        Value = item.Name
                    });
                }
                NavigationParameters nav = new NavigationParameters();
                nav.Add("dataCombobox", comboboxRequest);
                nav.Add("ComboboxType", 1);
                nav.Add("Title", MobileResource.TransportOrderLising_Title_Combobox_OrderType);
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", nav, true, true);
            });
        }

        /// <summary>
        /// Same pattern with code 2 for routes. Picking one also presets the start and end
        /// addresses in UpdateCombobox.
        /// </summary>
        private void SelectRoute()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> comboboxRequest = new List<ComboboxRequest>();
                foreach (var item in ListRoute)
                {
                    comboboxRequest.Add(new ComboboxRequest
                    {
                        Key = item.RouteID,
                        Value = item.RouteName
                    });
                }
                NavigationParameters nav = new NavigationParameters();
                nav.Add("dataCombobox", comboboxRequest);
                nav.Add("ComboboxType", 2);
                nav.Add("Title", MobileResource.TransportOrderLising_Title_Combobox_Route);
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", nav, true, true);
            });
        }

        private void SelectFromAddress()
        {
            SafeExecute(async () =>
            {
                // Does nothing unless a route with a non-empty name is selected, because the
                // choices come from that route's LandMarkRoutes.
                if (TransportOrder.Route != null && TransportOrder.Route.Value != null && !string.IsNullOrEmpty(TransportOrder.Route.Value.RouteName))
                {
                    List<ComboboxRequest> comboboxRequest = new List<ComboboxRequest>();
                    // Only stops with OrderInRoute 1 are offered, which are the stops that code 3
                    // in UpdateCombobox accepts.
                    foreach (var item in TransportOrder.Route.Value.LandMarkRoutes.Where(x => x.OrderInRoute == 1))
                    {
                        comboboxRequest.Add(new ComboboxRequest
                        {
                            Key = item.LandmarkID,
                            Value = item.LandmarkName
                        });
                    }
                    NavigationParameters nav = new NavigationParameters();
                    nav.Add("dataCombobox", comboboxRequest);
                    nav.Add("ComboboxType", 3);
                    nav.Add("Title", MobileResource.TransportOrderLising_Title_Combobox_FromAddress);
                    await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", nav, true, true);
                }
            });
        }

        private void SelectToAddress()
        {
            SafeExecute(async () =>
            {
                if (TransportOrder.Route != null && TransportOrder.Route.Value != null && !string.IsNullOrEmpty(TransportOrder.Route.Value.RouteName))
                {
                    List<ComboboxRequest> comboboxRequest = new List<ComboboxRequest>();
                    // Offers the stops at the highest OrderInRoute across the whole route, the
                    // same set that code 4 matches in UpdateCombobox. Max is evaluated again for
                    // each landmark.
                    foreach (var item in TransportOrder.Route.Value.LandMarkRoutes.Where(x => x.OrderInRoute == TransportOrder.Route.Value.LandMarkRoutes.Max(y => y.OrderInRoute)))
                    {
                        comboboxRequest.Add(new ComboboxRequest
                        {
                            Key = item.LandmarkID,
                            Value = item.LandmarkName
                        });
                    }
                    NavigationParameters nav = new NavigationParameters();
                    nav.Add("dataCombobox", comboboxRequest);
                    nav.Add("ComboboxType", 4);
                    nav.Add("Title", MobileResource.TransportOrderLising_Title_Combobox_ToAddress);
                    await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", nav, true, true);
                }
            });
        }

        private void SelectDriver()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> comboboxRequest = new List<ComboboxRequest>();
                // Keeps only EmployeeType 1 entries; ListDriver is already filtered that way when
                // it is loaded.
                foreach (var item in ListDriver.Where(emp => Convert.ToInt16(emp.EmployeeType) == 1))
                {
                    comboboxRequest.Add(new ComboboxRequest
                    {
                        Key = item.EmployeeID,
                        Value = item.EmployeeName
                    });
                }

                // The IDs of the current drivers are sent as SelectedDatas; with no driver chosen
                // an empty array is sent.
                object[] listSelected = new object[] { };
                if (TransportOrder.Driver != null && TransportOrder.Driver.Count > 0)
                {
                    listSelected = TransportOrder.Driver.Select(x => (object)x.EmployeeID).ToArray();
                }
                NavigationParameters nav = new NavigationParameters();
                nav.Add("dataCombobox", comboboxRequest);
                nav.Add("ComboboxType", 5);
                nav.Add("Title", MobileResource.TransportOrderLising_Title_Combobox_Driver);
                nav.Add("SelectedDatas", listSelected);
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxMultiSelectPage", nav, true, true);
            });
        }

        /// <summary>
        /// Staff choices come from every loaded employee. The current staff IDs go along as
        /// SelectedDatas, and the result returns with code 6.
        /// </summary>
        private void SelectStaff()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> comboboxRequest = new List<ComboboxRequest>();
                foreach (var item in ListStaff)
                {
                    comboboxRequest.Add(new ComboboxRequest
                    {
                        Key = item.EmployeeID,
                        Value = item.EmployeeName
                    });
                }

                object[] listSelected = new object[] { };
                if (TransportOrder.Staff != null && TransportOrder.Staff.Count > 0)
                {
                    listSelected = TransportOrder.Staff.Select(x => (object)x.EmployeeID).ToArray();
                }
                NavigationParameters nav = new NavigationParameters();
                nav.Add("dataCombobox", comboboxRequest);
                nav.Add("ComboboxType", 6);
                nav.Add("Title", MobileResource.TransportOrderLising_Title_Combobox_Staff);
                nav.Add("SelectedDatas", listSelected);
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxMultiSelectPage", nav, true, true);
            });
        }

        /// <summary>
        /// Vehicles are shown by PrivateCode and keyed by Fk_VehicleID, which code 7 in
        /// UpdateCombobox looks up again.
        /// </summary>
        private void SelectVehicle()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> comboboxRequest = new List<ComboboxRequest>();
                foreach (var item in ListVehicle)
                {
                    comboboxRequest.Add(new ComboboxRequest
                    {
                        Key = item.Fk_VehicleID,
                        Value = item.PrivateCode
                    });
                }
                NavigationParameters nav = new NavigationParameters();
                nav.Add("dataCombobox", comboboxRequest);
                nav.Add("ComboboxType", 7);
                nav.Add("Title", MobileResource.TransportOrderLising_Title_Combobox_Vehicle);
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", nav, true, true);
            });
        }

        /// <summary>
        /// Opens the date-time page with the current start value and PickerType 8. The result comes
        /// back through SelectDateTimeEvent to UpdateDateTime.
        /// </summary>
        private void SelectFromDate()
        {
            SafeExecute(async () =>
            {
                NavigationParameters nav = new NavigationParameters();
                nav.Add("DataPicker", TransportOrder.FromDate);
                nav.Add("PickerType", 8);
                await NavigationService.NavigateAsync("SelectDateTimeCalendar", nav);
            });
        }

        /// <summary>
        /// Works like the start date, with PickerType 9 for the end.
        /// </summary>
        private void SelectToDate()
        {
            SafeExecute(async () =>
            {
                NavigationParameters nav = new NavigationParameters();
                nav.Add("DataPicker", TransportOrder.ToDate);
                nav.Add("PickerType", 9);
                await NavigationService.NavigateAsync("SelectDateTimeCalendar", nav);
            });
        }

        /// <summary>
        /// Two separate checks on the same PickerType: 8 sets the start, 9 sets the end, and any
        /// other type changes nothing. No order between the two times is enforced here;
        /// ValidatorField checks it on save.
        /// </summary>
        private void UpdateDateTime(PickerDateTimeResponse param)
        {
            var data = param;
            if (param.PickerType == 8)
            {
                TransportOrder.FromDate = param.Value;
            }
            if (data.PickerType == 9)
            {
                TransportOrder.ToDate = param.Value;
            }
        }

        /// <summary>
        /// Sends the edited order with its existing key and returns the key from the response. A
        /// null response or an empty key counts as failure. Then an error is shown, from the
        /// response's Error text if there is a response and the generic try-later text otherwise,
        /// and Guid.Empty is returned.
        /// </summary>
        private async Task<Guid> Update()
        {
            UpdateTransportOrderRequest transportOrderRequest = new UpdateTransportOrderRequest
            {
                Pk_TicketCodeId = TransportOrder.Pk_TicketCodeId,
                Fk_CompanyID = CurrentComanyID,
                Fk_VehicleID = TransportOrder.Vehicle.Value.Fk_VehicleID,
                Fk_RouteID = TransportOrder.Route.Value.RouteID,
                Fk_TicketCodeTypeID = TransportOrder.OrderType.Id,
                TicketCodeNumber = TransportOrder.TicketCodeNumber.Value,
                StartTimeSchedule = TransportOrder.FromDate,
                EndTimeSchedule = TransportOrder.ToDate,
                TicketCodeStatus = TransportOrderStatusEnum.Selling,
                StartLandmarkID = TransportOrder.FromAddress.LandmarkID,
                EndLandmarkID = TransportOrder.ToAddress.LandmarkID,
                Direction = TransportOrder.FromAddress.Direction,
                UserID = UserInfo.UserId,
                ListOfDriver = TransportOrder.Driver.Select(x => x.EmployeeID).ToList(),
                ListOfSubDriver = TransportOrder.Staff.Select(x => x.EmployeeID).ToList(),
                AppID = (int)App.AppType,
            };
            TicketCodeUpdateResponse ticketCode = await _transportOrderService.Update(transportOrderRequest);
            if (ticketCode != null && ticketCode.Pk_TicketCodeID != Guid.Empty)
            {
                return ticketCode.Pk_TicketCodeID;
            }
            else
            {
                DisplayMessage.ShowMessageError(ticketCode != null ? MobileResource.Get(ticketCode.Error) : MobileResource.Common_Message_ErrorTryLater, 5000);
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Builds the same request as Update but without a key; the status is Selling in both. The
        /// result is handled the same way, with Guid.Empty meaning failure.
        /// </summary>
        private async Task<Guid> Add()
        {
            CreateTransportOrderRequest transportOrderRequest = new CreateTransportOrderRequest
            {
                Fk_CompanyID = CurrentComanyID,
                Fk_VehicleID = TransportOrder.Vehicle.Value.Fk_VehicleID,
                Fk_RouteID = TransportOrder.Route.Value.RouteID,
                Fk_TicketCodeTypeID = TransportOrder.OrderType.Id,
                TicketCodeNumber = TransportOrder.TicketCodeNumber.Value,
                StartTimeSchedule = TransportOrder.FromDate,
                EndTimeSchedule = TransportOrder.ToDate,
                TicketCodeStatus = TransportOrderStatusEnum.Selling,
                StartLandmarkID = TransportOrder.FromAddress.LandmarkID,
                EndLandmarkID = TransportOrder.ToAddress.LandmarkID,
                UserID = UserInfo.UserId,
                Direction = TransportOrder.FromAddress.Direction,
                ListOfDriver = TransportOrder.Driver.Select(x => x.EmployeeID).ToList(),
                ListOfSubDriver = TransportOrder.Staff.Select(x => x.EmployeeID).ToList(),
                AppID = (int)App.AppType,
            };
            TicketCodeUpdateResponse ticketCode = await _transportOrderService.Add(transportOrderRequest);
            if (ticketCode != null && ticketCode.Pk_TicketCodeID != Guid.Empty)
            {
                return ticketCode.Pk_TicketCodeID;
            }
            else
            {
                DisplayMessage.ShowMessageError(ticketCode != null ? MobileResource.Get(ticketCode.Error) : MobileResource.Common_Message_ErrorTryLater, 5000);
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Runs only when ValidatorField passes. The progress display is dismissed in finally, so
        /// it closes even if a call throws. With isSave true the page goes back with a null
        /// IsSaveTransportOrder entry; with false it returns a summary of the saved order under
        /// that key.
        /// </summary>
        private void Save(bool isSave = false)
        {
            SafeExecute(async () =>
            {
                if (ValidatorField())
                {
                    DependencyService.Get<IHUDProvider>().DisplayProgress("");
                    try
                    {
                    // Add and Update project Staff to ID lists, so a null staff list is replaced
                    // by an empty one first.
                    if (TransportOrder.Staff == null)
                        TransportOrder.Staff = new List<EmployeeResponse>();

                    Guid pkTicketID = Guid.Empty, pkTransOrderID = Guid.Empty;

                    // A non-empty key means the order came in through the edit branch of
                    // Initialize.
                    if (TransportOrder.Pk_TicketCodeId != Guid.Empty)
                    {
                        pkTicketID = await Update();
                    }
                    else
                    {
                        pkTicketID = await Add();
                    }

                    // On Guid.Empty the page stays open; Add or Update has already shown the
                    // error.
                    if (pkTicketID != Guid.Empty)
                    {
                        pkTransOrderID = pkTicketID;

                        if (isSave)
                        {
                            NavigationParameters nav = new NavigationParameters();
                            nav.Add("IsSaveTransportOrder", null);
                            await NavigationService.GoBackAsync(nav);
                        }
                        else
                        {
                            // The summary is built from the local order and the returned key, with
                            // CustomerNumber set to 0.
                            TransportOrderResponse transportOrderResponse = new TransportOrderResponse
                            {
                                Pk_TicketCodeId = pkTransOrderID,
                                TicketCodeNumber = TransportOrder.TicketCodeNumber.Value,
                                TicketCodeTypeName = TransportOrder.OrderType.Name,
                                CustomerNumber = 0,
                                PrivateCode = TransportOrder.Vehicle.Value.PrivateCode,
                                VehicleSeat = TransportOrder.Vehicle.Value.Seat,
                                ListOfDriver = TransportOrder.Driver.ToList(),
                                ListOfSubDriver = TransportOrder.Staff.ToList(),
                                StartTimeSchedule = TransportOrder.FromDate,
                                EndTimeSchedule = TransportOrder.ToDate,
                                StartLandmarkName = TransportOrder.FromAddress.LandmarkName,
                                EndLandmarkName = TransportOrder.ToAddress.LandmarkName
                            };

                            await NavigationService.GoBackAsync(new NavigationParameters { { "IsSaveTransportOrder", transportOrderResponse } });
                        }

                        // Add does not write the new key back into TransportOrder, so this check
                        // still separates an update from a creation after the call. The message is
                        // shown after navigating back.
                        if (TransportOrder.Pk_TicketCodeId != Guid.Empty)
                        {
                            DisplayMessage.ShowMessageInfo(MobileResource.TransportOrder_Message_Updated, 5000);
                        }
                        else
                        {
                            DisplayMessage.ShowMessageInfo(MobileResource.TransportOrder_Message_CreatedNew, 5000);
                        }
                    }

                    }
                    finally
                    {
                        DependencyService.Get<IHUDProvider>().Dismiss();
                    }
                }
            });
        }

        /// <summary>
        /// Saves and goes back without a summary of the order.
        /// </summary>
        private void SaveButton()
        {
            Save(true);
        }

        /// <summary>
        /// Publishing needs CheckPermision(10010) to pass; otherwise an error is shown and nothing
        /// is saved.
        /// </summary>
        private void PublishButton()
        {
            if (!CheckPermision(10010))
            {
                DisplayMessage.ShowMessageError(MobileResource.TransportOrder_NotPermission, 5000);
                return;
            }
            Save(false);
        }

        /// <summary>
        /// The ticket code number must be non-empty, at most 20 characters, and must not match the
        /// DangerousChar pattern. DriverName must be non-empty. Vehicle, Route and Date get no
        /// rules here and are checked by hand in ValidatorField.
        /// </summary>
        private void InitValidation()
        {
            TransportOrder.TicketCodeNumber = new ValidatableObject<string>()
            {
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>
                    {
                        ValidationMessage = MobileResource.TransportOrderLising_Title_Combobox_OrderSymbol_Required_Validator
                    },
                    new MaxLengthRule<string>
                    {
                        ValidationMessage = MobileResource.TransportOrderLising_Title_Combobox_OrderSymbol_Validator,
                        MaxLenght = 20
                    },
                    new ExpressionDangerousCharsUpdateRule<string>
                    {
                        DangerousChar = "['\"<>/&-,.]",
                        ValidationMessage = MobileResource.Common_Property_DangerousChars(MobileResource.TransportOrderLising_Ticket_Number)
                    }
                }
            };
            TransportOrder.Vehicle = new ValidatableObject<VehicleResponse>();
            TransportOrder.Route = new ValidatableObject<RouteResponse>();
            TransportOrder.Date = new ValidatableObject<DateTime>();
            TransportOrder.DriverName = new ValidatableObject<string>()
            {
                Validations =
                {
                    new IsNotNullOrEmptyRule<string>
                    {
                        ValidationMessage = MobileResource.TransportOrderLising_Title_Combobox_Driver_Validator
                    }
                }
            };
        }

        /// <summary>
        /// Every check runs before the results are combined, so all invalid fields show their
        /// errors at once instead of only the first.
        /// </summary>
        private bool ValidatorField()
        {
            bool isValidTicketNumber = TransportOrder.TicketCodeNumber.Validate();
            bool isValidDriver = TransportOrder.DriverName.Validate();

            bool isValidVehicle = true,
                 isvaliddRoute = true,
                 isValidTime = true;

            // Vehicle and Route count as valid only when a value with a non-empty PrivateCode or
            // RouteName is selected. IsNotValid and ErrorFirst are set directly so the view can
            // show the error.
            if (TransportOrder.Vehicle == null || TransportOrder.Vehicle.Value == null || string.IsNullOrEmpty(TransportOrder.Vehicle.Value.PrivateCode))
            {
                TransportOrder.Vehicle.IsNotValid = true;
                TransportOrder.Vehicle.ErrorFirst = MobileResource.TransportOrderLising_Title_Combobox_Vehicle_Validator;
                isValidVehicle = false;
            }
            else
            {
                TransportOrder.Vehicle.IsNotValid = false;
                TransportOrder.Vehicle.ErrorFirst = string.Empty;
                isValidVehicle = true;
            }
            if (TransportOrder.Route == null || TransportOrder.Route.Value == null || string.IsNullOrEmpty(TransportOrder.Route.Value.RouteName))
            {
                TransportOrder.Route.IsNotValid = true;
                TransportOrder.Route.ErrorFirst = MobileResource.TransportOrderLising_Title_Combobox_Route_Validator;
                isvaliddRoute = false;
            }
            else
            {
                TransportOrder.Route.IsNotValid = false;
                TransportOrder.Route.ErrorFirst = string.Empty;
                isvaliddRoute = true;
            }
            // Both times are cut down to whole seconds before comparing, and the start must be
            // strictly earlier. A start of 08:00:00.700 and an end of 08:00:00.300 both become
            // 08:00:00 and are rejected; a start of 08:00:00 and an end of 08:00:01 pass.
            if (TransportOrder.FromDate.AddTicks(-(TransportOrder.FromDate.Ticks % TimeSpan.TicksPerSecond))
                >= TransportOrder.ToDate.AddTicks(-(TransportOrder.ToDate.Ticks % TimeSpan.TicksPerSecond)))
            {
                TransportOrder.Date.IsNotValid = true;
                TransportOrder.Date.ErrorFirst = MobileResource.TransportOrderLising_Title_Combobox_Time_Validator;
                isValidTime = false;
            }
            else
            {
                TransportOrder.Date.IsNotValid = false;
                TransportOrder.Date.ErrorFirst = string.Empty;
                isValidTime = true;
            }
            return isValidTicketNumber && isvaliddRoute && isValidTime && isValidDriver && isValidVehicle;
        }
    }
}
