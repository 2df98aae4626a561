/*
 * Backs a page that lists driver behavior images for a date range, with filters for drivers,
 * vehicles, behavior type and speed. Initialize subscribes to the multi-select combobox event,
 * loads the company's drivers, applies any date, driver, filter, vehicle or behavior-type
 * parameters, then fetches images. The fetch runs on a background task and its callback flattens
 * the image groups it returns into one bound collection. Driver picks come back from the combobox
 * page through UpdateMultiCombobox, and filter changes come back through OnNavigatedTo; each
 * refreshes the data. OnDestroy removes the event subscription.
 */
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Service.IService;
using BriviRel.Service.Utilities;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Extensions;
using BriviRel.Entities.RequestEntity;
using BriviRel.Core.Resources;

namespace BriviRel.Core.ViewModels
{
    public class DriverBehaviorDetailReportViewModel : ViewModelBase
    {
        #region Ctor
        public DriverBehaviorDetailReportViewModel(INavigationService navigationService,
            IDriverBehaviorReportService behaviorReportService,
            IDriverInforService driverInfor,
            IMapper mapper) : base(navigationService)
        {
            _mapper = mapper;
            driverBehaviorReportService = behaviorReportService;
            driverInforService = driverInfor;

            SelectDriverCommand = new DelegateCommand(SelectDriver);
            SearchDataCommand = new DelegateCommand(GetData);
            OpenFilterPageCommand = new DelegateCommand(GotoFilter);
            DetailRowSelectedCommand = new DelegateCommand<object>(OnRowSelected);
        }
        #endregion

        #region Private Readonly
        private readonly IDriverBehaviorReportService driverBehaviorReportService;
        private readonly IDriverInforService driverInforService;
        private readonly IMapper _mapper;
        #endregion

        #region Private Variables
        private bool hasData;
        /// <summary>
        /// Until navigation parameters set them, both bounds hold midnight of the current day.
        /// </summary>
        private DateTime dateStart = DateTime.Now.Date;
        private DateTime dateEnd = DateTime.Now.Date;
        private string selectedDriverText;
        private ObservableCollection<VehicleImage> listVehiceBehaviorImage = new ObservableCollection<VehicleImage>();
        private FilterObject filter = new FilterObject();
        private List<DriverInfor> listDriver = new List<DriverInfor>();
        /// <summary>
        /// Ids of the picked drivers; SelectDriver passes them to the combobox page so it can show
        /// the current picks.
        /// </summary>
        private List<int> selectedDriverID = new List<int>();
        /// <summary>
        /// Values sent as the Drivers field of each image request; UpdateMultiCombobox fills it
        /// from the picked drivers' DriverLicense values.
        /// </summary>
        private List<string> selectedDriverCode = new List<string>();
        #endregion

        #region Public Properties
        public bool HasData { get => hasData; set => SetProperty(ref hasData, value); }

        public DateTime DateStart { get => dateStart; set => SetProperty(ref dateStart, value); }

        public DateTime DateEnd { get => dateEnd; set => SetProperty(ref dateEnd, value); }

        public string SelectedDriverText { get => selectedDriverText; set => SetProperty(ref selectedDriverText, value); }

        public ObservableCollection<VehicleImage> ListVehiceBehaviorImage { get => listVehiceBehaviorImage; set => SetProperty(ref listVehiceBehaviorImage, value); }

        public FilterObject Filter { get => filter; set => SetProperty(ref filter, value); }
        #endregion

        #region Public Commands
        public DelegateCommand SelectDriverCommand { get; private set; }

        public DelegateCommand SearchDataCommand { get; private set; }

        public DelegateCommand OpenFilterPageCommand { get; private set; }

        public DelegateCommand<object> DetailRowSelectedCommand { get; private set; }
        #endregion

        #region Private Method
        private void GetDriver()
        {
            SafeExecute(async () =>
            {
                // Loads drivers only when none are cached, so repeated calls reuse the first list.
                if (listDriver == null || !listDriver.Any())
                {
                    listDriver = await driverInforService.GetListDriverByCompanyId(UserInfo.CompanyId);
                }
            });
        }

        private void GetData()
        {
            // The first delegate calls the service on a background task and the second gets its
            // result; both bounds are converted to Unix timestamps and passed as 64-bit integers.
            this.RunOnBackground(async () => await driverBehaviorReportService.GetListAIImageDetail(new ImageStorageRequest
            {
                CustomerId = CurrentXNCode,
                StartTime = Convert.ToInt64(DateTimeHelper.DateTimeToUnixTimestamp(DateStart)),
                EndTime = Convert.ToInt64(DateTimeHelper.DateTimeToUnixTimestamp(DateEnd)),
                EventType = Filter.BehaviorType,
                SpeedFrom = Filter.MinSpeed,
                SpeedTo = Filter.MaxSpeed,
                Vehicles = Filter.VehiclePlates,
                Drivers = selectedDriverCode
            }), (result) =>
            {
                if (result != null && result.Any())
                {
                    //get all images
                    HasData = true;
                    // Clears the collection and refills it rather than replacing it, so the bound
                    // collection instance stays the same.
                    ListVehiceBehaviorImage.Clear();
                    foreach (var item in result)
                    {
                        ListVehiceBehaviorImage.AddRange(item.Images);
                    }
                    // Recomputed after flattening, so a result whose groups all hold no images
                    // still leaves HasData false.
                    HasData = ListVehiceBehaviorImage.Any();

                    foreach (var item in ListVehiceBehaviorImage)
                    {
                        // Blank or whitespace addresses are overwritten in place with the
                        // localized no-address message.
                        if (string.IsNullOrWhiteSpace(item.Address)) { item.Address = MobileResource.Common_Message_NoAddress; }
                    }
                }
                else
                {
                    HasData = false;
                    ListVehiceBehaviorImage.Clear();
                }
            });
        }

        private void SelectDriver()
        {
            SafeExecute(async () =>
            {
                var dataCombobox = new List<ComboboxRequest>();

                //fill driver to list data
                if (listDriver == null || !listDriver.Any())
                {
                    // Drivers without an employee code are dropped here, but only when this method
                    // does the loading; a list already filled by GetDriver is used as is.
                    var result2 = await driverInforService.GetListDriverByCompanyId(UserInfo.CompanyId);
                    listDriver = result2.Where(s => !string.IsNullOrWhiteSpace(s.EmployeeCode)).ToList();
                }
                foreach (var item in listDriver)
                {
                    // Each option uses the driver id as its key and shows "code - name";
                    // UpdateMultiCombobox converts these keys back to ints.
                    dataCombobox.Add(new ComboboxRequest { Key = item.Id, Value = item.EmployeeCode + " - " + item.DisplayName });
                }

                //get selected data
                var selectedValue = new object[0];

                if (selectedDriverID != null && selectedDriverID.Any())
                {
                    // The ids are boxed to objects because the combobox page takes its preselected
                    // keys as an object array.
                    selectedValue = selectedDriverID.Select(x => (object)x).ToArray();
                }

                var prs = new NavigationParameters
                    {
                        {"dataCombobox", dataCombobox },
                        {"ComboboxType", (int)ComboboxMultiSelectionType.Driver },
                        {"Title",  MobileResource.TransportOrderLising_Title_Combobox_Driver },
                        {"SelectedDatas", selectedValue },
                        { "IsShowSelectedAll", true }
                    };

                // The chosen drivers come back through SelectMultiComboboxEvent, handled by
                // UpdateMultiCombobox, and not as a return value of this call.
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxMultiSelectPage", prs, true, true);
            });
        }

        private void GotoFilter()
        {
            SafeExecute(async () =>
            {
                var prs = new NavigationParameters
                    {
                        {"FilterParams", Filter }
                    };
                // The current Filter object is passed as is; the filter page sends its result back
                // under the same FilterParams key, which OnNavigatedTo reads.
                await NavigationService.NavigateAsync("NavigationPage/DriverBehaviorFilterPage", prs, true, true);
            });
        }

        /// <summary>
        /// Raises the row selected event.
        /// </summary>
        private void OnRowSelected(object args)
        {
            SafeExecute(async () =>
            {
                //go to detail
                var rowArgs = args as ItemTappedEventArgs;
                if (rowArgs != null)
                {
                    var selectedItem = rowArgs.ItemData as VehicleImage;
                    if (selectedItem != null)
                    {
                        // The index and the whole collection are both passed so the image page can
                        // open on the tapped image within the full list.
                        var selectedIndex = ListVehiceBehaviorImage.IndexOf(selectedItem);

                        var prs = new NavigationParameters
                        {
                            {"DetailBehaviorImageIndex", selectedIndex },
                            {"DetailBehaviorImage", ListVehiceBehaviorImage}
                        };
                        await NavigationService.NavigateAsync("NavigationPage/DriverBehaviorImagePage", prs, true, true);
                    }
                }
            });
        }
        #endregion

        #region Public method

        public override void Initialize(INavigationParameters parameters)
        {
            // Subscribing here, before any data loads, lets driver picks from the combobox page
            // reach UpdateMultiCombobox; OnDestroy removes this subscription.
            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Subscribe(UpdateMultiCombobox);

            GetDriver();

            base.Initialize(parameters);

            if (parameters.TryGetValue<DateTime>("BehaviorDate", out DateTime date))
            {
                DateStart = date.Date;
                // Covers the whole chosen day: any time on a given day gives a start of 00:00:00
                // and an end of 23:59:59 on that same day.
                DateEnd = date.Date.AddDays(1).AddSeconds(-1);
            }
            if (parameters.TryGetValue<List<string>>("BehaviorDriver", out List<string> selectedDriver))
            {
                selectedDriverID?.Clear();
                // Matches the passed strings against each driver's EmployeeCode in listDriver as
                // it stands at this point, and keeps the matching ids.
                selectedDriverID = listDriver.Where(s => selectedDriver.Contains(s.EmployeeCode)).Select(s => s.Id).ToList();
                SelectedDriverText = string.Join(", ", listDriver.Where(s => selectedDriver.Contains(s.EmployeeCode)).Select(s => s.DisplayName));
            }
            if (parameters.TryGetValue<FilterObject>("BehaviorFilter", out FilterObject filterParams))
            {
                // Applied before the vehicle and behavior-type parameters, so those parameters
                // override the matching values on the copied filter.
                Filter = _mapper.MapProperties<FilterObject>(filterParams);
            }
            if (parameters.TryGetValue<string>("BehaviorVehicle", out string vehicleName))
            {
                // Clearing first limits the filter to exactly the one passed vehicle.
                Filter.VehiclePlates.Clear();
                Filter.VehiclePlates.Add(vehicleName);
                // Left null when no online vehicle has that plate.
                Filter.SelectedVehicleName = StaticSettings.ListVehicleOnline.FirstOrDefault(s => s.VehiclePlate == vehicleName)?.PrivateCode;
            }
            if (parameters.TryGetValue<AICAMEventType>("BehaviorType", out AICAMEventType behaviorType))
            {
                Filter.BehaviorType = behaviorType;
                Filter.SelectedBehaviorName = behaviorType.ToDescription();
            }

            // Called only after every parameter is applied, so the first request uses them all.
            GetData();

            // behavior
            EventAggregator.GetEvent<UserBehaviorEvent>().Publish(new UserBehaviorModel()
            {
                Page = MenuKeyEnums.DriverBehaviorDetail,
                ActionType = UserActionType.Show
            });
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Unsubscribe(UpdateMultiCombobox);
        }

        /// <summary>
        /// When filter
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.TryGetValue<FilterObject>("FilterParams", out FilterObject filterParams))
            {
                // Unlike Initialize, the returned filter is used directly rather than mapped to a
                // new object.
                Filter = filterParams;

                GetData();
            }
        }

        public override void UpdateMultiCombobox(ComboboxMultiResponse param)
        {
            // Events for other combobox types are ignored and trigger no reload.
            if (param.ComboboxType == (int)ComboboxMultiSelectionType.Driver)
            {
                var selectedData = param.ListData;
                if (selectedData != null && selectedData.Count > 0)
                {
                    selectedDriverID?.Clear();

                    foreach (var item in selectedData)
                    {
                        // Keys arrive as objects, so each one goes through its string form to
                        // become an int id.
                        selectedDriverID?.Add(Convert.ToInt32(item.Key.ToString()));
                    }

                    // Names come from drivers in listDriver whose ids were picked, joined with
                    // commas for display.
                    SelectedDriverText = string.Join(", ", listDriver.Where(s => selectedDriverID.Contains(s.Id)).Select(s => s.DisplayName));

                    //convert selected license to list code
                    selectedDriverCode?.Clear();
                    selectedDriverCode = listDriver.Where(s => selectedDriverID.Contains(s.Id)).Select(s => s.DriverLicense).ToList();
                }
                else
                {
                    // An empty pick clears the driver ids, the display text and the driver values,
                    // so the next request sends no drivers.
                    selectedDriverID?.Clear();
                    SelectedDriverText = null;
                    selectedDriverCode?.Clear();
                }
                GetData();
            }
        }
        #endregion
    }
}
