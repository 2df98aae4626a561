/*
 * Drives a vehicle maintenance list screen: it loads maintenance service types and the per-vehicle
 * maintenance list from IMaintenanceService, then shows vehicle counts per maintenance status as a
 * Syncfusion column chart. The filters (vehicle, vehicle groups, service type, status) arrive
 * through navigation parameters in OnNavigatedTo and through picker results passed to
 * UpdateCombobox. SearchData, the reload event and chart bar taps all re-run
 * GetListMaintenanceVehicle. Its UI callback replaces the list and count and rebuilds the chart
 * along the path InitChart, ChartDataSource, DrawChartSeries, ChartSeries. The remaining commands
 * only navigate to other pages, some behind permission checks.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.SfChart.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// View model for the maintenance list page; filter state lives in the Selected* properties and
    /// is read afresh on every list request.
    /// </summary>
    public class MaintenanceListViewModel : ViewModelBase
    {
        private readonly IMaintenanceService _maintenanceService;
        /// <summary>
        /// Bar data for the chart, cleared and refilled in place by InitChart and used as the
        /// ItemsSource of the column series built by DrawChartSeries.
        /// </summary>
        public ObservableCollection<MaintenanceChart> ChartDataSource { get; set; } = new ObservableCollection<MaintenanceChart>();
        private ChartSeriesCollection chartSeries = new ChartSeriesCollection();
        /// <summary>
        /// Service type picker options, filled asynchronously by GetListMaintenanceServiceType;
        /// until that callback runs the picker opened by SelectMaintenanceServiceType has no
        /// entries.
        /// </summary>
        List<MaintenanceServiceTypeResponse> ListMaintenanceServiceType = new List<MaintenanceServiceTypeResponse>();
        /// <summary>
        /// Order matters: index 0 (StatusID 0) means no status filter, and ChartSelectionChanging
        /// picks indexes 1 to 3 directly to match the bar order InitChart produces. Names come from
        /// the enum descriptions so they can be matched against chart bar labels.
        /// </summary>
        readonly List<MaintenanceStatusResponse> ListMaintenanceStatus = new List<MaintenanceStatusResponse>
        {
            new MaintenanceStatusResponse{ StatusID = 0, StatusName = "Tất cả" },
            new MaintenanceStatusResponse{ StatusID = (int)MaintenanceStatusTypes.Overdue, StatusName = MaintenanceStatusTypes.Overdue.ToDescription() },
            new MaintenanceStatusResponse{ StatusID = (int)MaintenanceStatusTypes.AlmostMaturity, StatusName = MaintenanceStatusTypes.AlmostMaturity.ToDescription() },
            new MaintenanceStatusResponse{ StatusID = (int)MaintenanceStatusTypes.NotDueYet, StatusName = MaintenanceStatusTypes.NotDueYet.ToDescription() },
        };
        /// <summary>
        /// A fresh instance leaves ServiceID at its default, which here is the same Guid.Empty
        /// value as the inserted all entry, so the first request is unfiltered by service type.
        /// </summary>
        private MaintenanceServiceTypeResponse selectedMaintenanceServiceType = new MaintenanceServiceTypeResponse();
        /// <summary>
        /// StatusID starts at 0, the all entry, so the first chart shows all three status bars
        /// unless a single vehicle is selected.
        /// </summary>
        private MaintenanceStatusResponse selectedMaintenanceStatus = new MaintenanceStatusResponse();
        /// <summary>
        /// Three columns by default; Initialize widens this to 4 for users that
        /// UserHelper.isSpecialUser accepts.
        /// </summary>
        private int gridColumnSpan = 3;
        /// <summary>
        /// A VehicleId of 0 is read by GetListMaintenanceVehicle as no single vehicle selected.
        /// </summary>
        private Vehicle selectedVehicle = new Vehicle();
        private List<MaintenanceVehicleResponse> listMaintenanceVehicle = new List<MaintenanceVehicleResponse>();
        private int countMaintenanceVehicle;
        /// <summary>
        /// Wires every command to its private handler; the chart and detail commands take their
        /// event argument or tapped item as a parameter.
        /// </summary>
        public MaintenanceListViewModel(INavigationService navigationService, IMaintenanceService maintenanceService) : base(navigationService)
        {
            _maintenanceService = maintenanceService;

            CreateMaintenanceVehicleCommand = new DelegateCommand(CreateMaintenanceVehicle);
            GetMaintenanceHistoryCommand = new DelegateCommand(GetMaintenanceHistory);
            SelectMaintenanceServiceTypeCommand = new DelegateCommand(SelectMaintenanceServiceType);
            SelectMaintenanceStatusCommand = new DelegateCommand(SelectMaintenanceStatus);
            ViewDetailMaintenanceVehicleCommand = new DelegateCommand<object>(ViewDetailMaintenanceVehicle);
            SearchDataCommand = new DelegateCommand(SearchData);
            SelectMaintenanceVehicleCommand = new DelegateCommand(SelectMaintenanceVehicle);
            ChartSelectionChangingCommand = new DelegateCommand<ChartSelectionChangingEventArgs>(ChartSelectionChanging);
        }

        /// <summary>
        /// Starts both background loads, then subscribes to picker results and to reload requests
        /// from other pages.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            GetListMaintenanceServiceType();
            GetListMaintenanceVehicle();
            // UpdateCombobox only stores the picked value; the list is reloaded separately through
            // SearchData.
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);
            EventAggregator.GetEvent<OnReloadListMaintenanceVehicleEvent>().Subscribe(SearchData);

            if (UserHelper.isSpecialUser(UserInfo))
            {
                GridColumnSpan = 4;
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A passed Vehicle takes precedence, and the vehicle group array is read only when no
            // Vehicle parameter is present.
            if (parameters.TryGetValue("Vehicle", out Vehicle vhicle))
            {
                SelectedVehicle = vhicle;
            } else if(parameters.TryGetValue("VehicleGroups", out int[] vehicleGroups))
            {
                VehicleGroups = vehicleGroups;
            }
        }

        /// <summary>
        /// The chart view binds here; DrawChartSeries assigns a new collection each time so the
        /// setter raises a change notification.
        /// </summary>
        public ChartSeriesCollection ChartSeries
        {
            get { return chartSeries; }
            set
            {
                SetProperty(ref chartSeries, value);
            }
        }

        public MaintenanceServiceTypeResponse SelectedMaintenanceServiceType
        {
            get { return selectedMaintenanceServiceType; }
            set
            {
                SetProperty(ref selectedMaintenanceServiceType, value);
            }
        }

        public MaintenanceStatusResponse SelectedMaintenanceStatus
        {
            get { return selectedMaintenanceStatus; }
            set
            {
                SetProperty(ref selectedMaintenanceStatus, value);
            }
        }

        public int GridColumnSpan
        {
            get { return gridColumnSpan; }
            set
            {
                SetProperty(ref gridColumnSpan, value);
            }
        }

        public Vehicle SelectedVehicle
        {
            get { return selectedVehicle; }
            set
            {
                SetProperty(ref selectedVehicle, value);
            }
        }

        /// <summary>
        /// Always replaced wholesale by the load callback rather than mutated, so bindings are
        /// notified through SetProperty.
        /// </summary>
        public List<MaintenanceVehicleResponse> ListMaintenanceVehicle
        {
            get { return listMaintenanceVehicle; }
            set
            {
                SetProperty(ref listMaintenanceVehicle, value);
            }
        }

        public int CountMaintenanceVehicle
        {
            get { return countMaintenanceVehicle; }
            set
            {
                SetProperty(ref countMaintenanceVehicle, value);
            }
        }

        public DelegateCommand CreateMaintenanceVehicleCommand { get; set; }
        public DelegateCommand GetMaintenanceHistoryCommand { get; set; }
        public DelegateCommand SelectMaintenanceServiceTypeCommand { get; set; }
        public DelegateCommand SelectMaintenanceStatusCommand { get; set; }
        public DelegateCommand<object> ViewDetailMaintenanceVehicleCommand { get; set; }
        public DelegateCommand SearchDataCommand { get; set; }
        public DelegateCommand SelectMaintenanceVehicleCommand { get; set; }
        public DelegateCommand<ChartSelectionChangingEventArgs> ChartSelectionChangingCommand { get; set; }

        /// <summary>
        /// Opens the create page only if permission 476 passes; the flag tells the target page it
        /// was opened from this list.
        /// </summary>
        private void CreateMaintenanceVehicle()
        {
            SafeExecute(async () =>
            {
                if (CheckPermision(476))
                {
                    var navigationParams = new NavigationParameters
                    {
                        { "IsFromMaintenanceList", true }
                    };
                    await NavigationService.NavigateAsync("MaintenanceSelectPage", navigationParams, useModalNavigation: false, animated: true);
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn không có quyền thực hiện chức năng này", 5000);
                }
            });
        }

        /// <summary>
        /// Key carries the Guid ServiceID; the MaintenanceSource type lets UpdateCombobox route the
        /// picked value back to the service type filter.
        /// </summary>
        private void SelectMaintenanceServiceType()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> listCombobox = new List<ComboboxRequest>();
                foreach (var item in ListMaintenanceServiceType)
                {
                    listCombobox.Add(new ComboboxRequest { Key = item.ServiceID, Value = item.ServiceName });
                }

                var navigationParams = new NavigationParameters
                {
                    {"dataCombobox", listCombobox },
                    { "ComboboxType", ComboboxType.MaintenanceSource },
                    { "Title", "Chọn hạng mục bảo dưỡng" }
                };

                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", navigationParams, useModalNavigation: true, animated: true);
            });
        }

        /// <summary>
        /// Same picker as the service type one, but Key carries the int StatusID and the type is
        /// MaintenanceStatus.
        /// </summary>
        private void SelectMaintenanceStatus ()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> listCombobox = new List<ComboboxRequest>();
                foreach (var item in ListMaintenanceStatus)
                {
                    listCombobox.Add(new ComboboxRequest { Key = item.StatusID, Value = item.StatusName });
                }

                var navigationParams = new NavigationParameters
                {
                    {"dataCombobox", listCombobox },
                    { "ComboboxType", ComboboxType.MaintenanceStatus },
                    { "Title", "Chọn trạng thái"}
                };

                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", navigationParams, useModalNavigation: true, animated: true);
            });
        }

        /// <summary>
        /// History navigation is gated by permission 5033 and passes no parameters.
        /// </summary>
        private void GetMaintenanceHistory()
        {
            SafeExecute(async () =>
            {
                if (CheckPermision(5033))
                {
                    await NavigationService.NavigateAsync("MaintenanceHistoryPage", null, useModalNavigation: false, animated: true);
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn không có quyền thực hiện chức năng này", 5000);
                }
            });
        }

        /// <summary>
        /// Builds the request from the current filters, fetches in the background, then updates the
        /// list, the count and the chart in the callback.
        /// </summary>
        private void GetListMaintenanceVehicle()
        {
            RunOnBackground(async () =>
            {
                // Null VehicleGroups is sent as an empty array; the language is Vietnamese when
                // the setting is Vietnamese and English for any other setting; StatusID 0 from the
                // all entry is cast to the enum as is.
                var request = new MaintenanceVehicleRequest()
                {
                    VehicleGroupID = VehicleGroups ?? new int[] { },
                    CompanyID = CurrentComanyID,
                    VehicleID = SelectedVehicle.VehicleId,
                    ServiceID = SelectedMaintenanceServiceType.ServiceID,
                    LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                    MaintenanceStatus = (MaintenanceStatusTypes)SelectedMaintenanceStatus.StatusID
                };
                return await _maintenanceService.GetListMaintenanceVehicle(request);

            }, lst =>
            {
                ListMaintenanceVehicle = lst;
                CountMaintenanceVehicle = ListMaintenanceVehicle.Count;
                // For a single vehicle, the chart shows only the status of the first returned row.
                // If nothing is returned, InitChart is skipped and the previous chart stays.
                // Without a vehicle, the chart follows the status filter.
                if (SelectedVehicle.VehicleId != 0)
                {
                    var maintenanceVehicle = ListMaintenanceVehicle.FirstOrDefault();
                    if (maintenanceVehicle !=null)
                    {
                        InitChart((int)maintenanceVehicle.MaintenanceStatus);
                    }    
                }
                else 
                {
                    InitChart(SelectedMaintenanceStatus.StatusID);
                }
            });
        }

        /// <summary>
        /// The callback only updates a private list that no view binds to, and it runs with
        /// runOnUI: false.
        /// </summary>
        private void GetListMaintenanceServiceType()
        {
            RunOnBackground(async () =>
            {
                return await _maintenanceService.GetListMaintenanceServiceType(CurrentComanyID, (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English), 0);
            }, lst =>
            {
                // Prepends an all entry with Guid.Empty, the same ServiceID as the default
                // selection, so choosing it clears the service type filter.
                lst.Insert(0, new MaintenanceServiceTypeResponse { ServiceID = Guid.Empty, ServiceName = "Tất cả"});
                ListMaintenanceServiceType = lst;
            }, runOnUI: false);
        }

        /// <summary>
        /// Example: with statusId 0 and 5 overdue, 2 almost due and 1 not yet due rows, three bars
        /// 5, 2, 1 are built in that order, which ChartSelectionChanging relies on. A NotDueYet or
        /// AlmostMaturity id gives that one bar, and any other id falls to the else branch and
        /// gives the Overdue bar.
        /// </summary>
        private void InitChart(int statusId)
        {
            ChartDataSource.Clear();
            if (statusId == 0)
            {
                ChartDataSource.Add(new MaintenanceChart
                {
                    MaintenanceStatus = MaintenanceStatusTypes.Overdue.ToDescription(),
                    CountVehicle = ListMaintenanceVehicle.Count(x => x.MaintenanceStatus == MaintenanceStatusTypes.Overdue),
                    ColumnColor = Color.FromHex("#E63C2B")
                });
                ChartDataSource.Add(new MaintenanceChart
                {
                    MaintenanceStatus = MaintenanceStatusTypes.AlmostMaturity.ToDescription(),
                    CountVehicle = ListMaintenanceVehicle.Count(x => x.MaintenanceStatus == MaintenanceStatusTypes.AlmostMaturity),
                    ColumnColor = Color.FromHex("#E38901")
                });
                ChartDataSource.Add(new MaintenanceChart
                {
                    MaintenanceStatus = MaintenanceStatusTypes.NotDueYet.ToDescription(),
                    CountVehicle = ListMaintenanceVehicle.Count(x => x.MaintenanceStatus == MaintenanceStatusTypes.NotDueYet),
                    ColumnColor = Color.FromHex("#A9B3C3")
                });
            } else if (statusId == (int)MaintenanceStatusTypes.NotDueYet)
            {
                ChartDataSource.Add(new MaintenanceChart
                {
                    MaintenanceStatus = MaintenanceStatusTypes.NotDueYet.ToDescription(),
                    CountVehicle = ListMaintenanceVehicle.Count(x => x.MaintenanceStatus == MaintenanceStatusTypes.NotDueYet),
                    ColumnColor = Color.FromHex("#A9B3C3"),
                });
            } else if (statusId == (int)MaintenanceStatusTypes.AlmostMaturity)
            {
                ChartDataSource.Add(new MaintenanceChart
                {
                    MaintenanceStatus = MaintenanceStatusTypes.AlmostMaturity.ToDescription(),
                    CountVehicle = ListMaintenanceVehicle.Count(x => x.MaintenanceStatus == MaintenanceStatusTypes.AlmostMaturity),
                    ColumnColor = Color.FromHex("#E38901"),
                });
            }
            else
            {
                ChartDataSource.Add(new MaintenanceChart
                {
                    MaintenanceStatus = MaintenanceStatusTypes.Overdue.ToDescription(),
                    CountVehicle = ListMaintenanceVehicle.Count(x => x.MaintenanceStatus == MaintenanceStatusTypes.Overdue),
                    ColumnColor = Color.FromHex("#E63C2B"),
                });
            }
            DrawChartSeries();
        }

        /// <summary>
        /// Colors are collected in ChartDataSource order because a custom palette applies brushes
        /// by data point index, so bar N gets the ColumnColor of item N.
        /// </summary>
        private void DrawChartSeries()
        {
            ChartSeries.Clear();
            var chartSeriesCollection = new ChartSeriesCollection();
            var barType = new List<Color> { };
            foreach (var item in ChartDataSource)
            {
                barType.Add(item.ColumnColor);
            }

            // The binding paths are the MaintenanceChart property names as strings, so renaming
            // those properties silently empties the axes.
            var columnSeries = new ColumnSeries
            {
                XBindingPath = "MaintenanceStatus",
                YBindingPath = "CountVehicle",
                ItemsSource = ChartDataSource,
                EnableTooltip = true,
                EnableDataPointSelection = true,
                EnableAnimation = true,
                Spacing = 0.4,

                ColorModel = new Syncfusion.SfChart.XForms.ChartColorModel
                {
                    Palette = ChartColorPalette.Custom,
                    CustomBrushes = barType
                },
                DataMarker = new ChartDataMarker()
                {
                }
            };

            chartSeriesCollection.Add(columnSeries);
            ChartSeries = chartSeriesCollection;
        }

        /// <summary>
        /// Items that are not MaintenanceVehicleResponse are ignored; the detail page receives a
        /// minimal Vehicle holding only the id and PrivateCode.
        /// </summary>
        private void ViewDetailMaintenanceVehicle(object obj)
        {
            SafeExecute(async () =>
            {
                var vehicle = obj as MaintenanceVehicleResponse;
                if (vehicle != null)
                {
                    var navigationParams = new NavigationParameters
                    {
                        { "Vehicle", new Vehicle {VehicleId = vehicle.VehicleID, PrivateCode = vehicle.PrivateCode } }
                    };
                    await NavigationService.NavigateAsync("NavigationPage/MaintenanceDetailPage", navigationParams, useModalNavigation: true, animated: true);
                }
            });
        }

        /// <summary>
        /// Key is cast to Guid or int according to the picker type, so a Key of another type
        /// throws; results from other picker types are ignored.
        /// </summary>
        public override void UpdateCombobox(ComboboxResponse parameters)
        {
            if (parameters.ComboboxType == (int)ComboboxType.MaintenanceSource)
            {
                SelectedMaintenanceServiceType = new MaintenanceServiceTypeResponse { ServiceID = (Guid)(parameters).Key, ServiceName = parameters.Value, };
            }
            else
            if (parameters.ComboboxType == (int)ComboboxType.MaintenanceStatus)
            {
                SelectedMaintenanceStatus = new MaintenanceStatusResponse { StatusID = (int)parameters.Key, StatusName = parameters.Value, };
            }
        }

        /// <summary>
        /// Entry point for the search button and for the reload event subscribed in Initialize.
        /// </summary>
        private void SearchData()
        {
            SafeExecute(() =>
            {
                GetListMaintenanceVehicle();
            });
        }

        /// <summary>
        /// Turns a tapped bar into a status filter and then reloads, so without a selected vehicle
        /// the chart shrinks to the single tapped status. Example: tapping the second of three bars
        /// selects AlmostMaturity.
        /// </summary>
        private void ChartSelectionChanging(ChartSelectionChangingEventArgs obj)
        {
            if (obj == null)
                return;
            SafeExecute(() =>
            {
                // With one bar, its label is matched against the status names, and Overdue (index
                // 1) is used if nothing matches. With three bars, index 1 maps to AlmostMaturity
                // and 2 to NotDueYet, and any other index, 0 or negative, maps to Overdue.
                if (ChartDataSource.Count == 1)
                    SelectedMaintenanceStatus = ListMaintenanceStatus.FirstOrDefault(x => x.StatusName == ChartDataSource[0].MaintenanceStatus) ?? ListMaintenanceStatus[1];
                else
                switch (obj.SelectedDataPointIndex)
                {
                    case 1:
                        SelectedMaintenanceStatus = ListMaintenanceStatus[2];
                        break;
                    case 2:
                        SelectedMaintenanceStatus = ListMaintenanceStatus[3];
                        break;
                    default:
                        SelectedMaintenanceStatus = ListMaintenanceStatus[1];
                        break;
                }
            });
            // Runs outside SafeExecute, after the selection has been set.
            GetListMaintenanceVehicle();
        }
        /// <summary>
        /// Chooses which vehicle status list to hand to the lookup page. The inherited
        /// ListVehicleStatus is used when a status group, a status list or vehicle groups are
        /// already set. Otherwise the cached online list is used without three message types, and
        /// an empty list if that cache is empty.
        /// </summary>
        private void SelectMaintenanceVehicle()
        {
            SafeExecute(async () =>
            {
                List<VehicleOnline> listVehicleStatus = new List<VehicleOnline>();
                if (VehicleStatusSelected != VehicleStatusGroup.All || ( ListVehicleStatus != null && ListVehicleStatus.Count > 0) || (VehicleGroups != null && VehicleGroups.Length > 0))
                {
                    listVehicleStatus = ListVehicleStatus;
                }
                else if (StaticSettings.ListVehicleOnline != null && StaticSettings.ListVehicleOnline.Count > 0)
                {
                    listVehicleStatus = StaticSettings.ListVehicleOnline.Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener && x.MessageId != (int)MessageType.LogInOut).ToList();
                }
                var navigationParams = new NavigationParameters
                {
                    { "VehicleLookUpType", VehicleLookUpType.SearchSingle },
                    { "VehicleGroupsSelected", VehicleGroups },
                    { "IsShowSelectedAll", true },
                    { "VehicleStatusSelected", listVehicleStatus },
                };
                await NavigationService.NavigateAsync($"BaseNavigationPage/VehicleLookUp", navigationParams, useModalNavigation: true, animated: true);
            });
        }
    }

    /// <summary>
    /// One chart bar; MaintenanceStatus holds the enum description, which ChartSelectionChanging
    /// compares against ListMaintenanceStatus names.
    /// </summary>
    public class MaintenanceChart
    {
        public int CountVehicle { get; set; }
        public string MaintenanceStatus { get; set; }
        public Color ColumnColor { get; set; }
    }
}
