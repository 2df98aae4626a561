/*
 * Charts each vehicle's recorded video time ranges for one selected day, split into cloud and
 * device times by channel. On first appearance it loads charts for every vehicle in the cached
 * video package list, and fetches and caches that list first when it is empty. Later loads come
 * from a search, a company change or navigation with a vehicle. Every load goes through
 * GetChartData, which replaces ChartItemsSource with sorted, padded rows and clears IsBusy.
 * Tapping a row switches to the device playback tab with that vehicle and the selected date.
 */
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Core.Extensions;
using BriviRel.Utilities;
using BriviRel.Service;
using Prism.Common;
using Prism.Commands;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Resources;
using System.Reflection;
using System.Collections.ObjectModel;
using BriviRel.Core.Helpers;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using BriviRel.Core.ViewModels.Base;
using System.Threading.Tasks;

namespace BriviRel.Core.ViewModels.Camera.PlaybackVideo
{
    public class CameraChartTimeViewModel : TabbedPageChildVMBase
    {
        protected int pageIndex { get; set; }
        // The last chart asked: an earlier answer that comes after it is dropped.
        private System.Threading.CancellationTokenSource chartCancellation;
        protected int pageCount { get; } = 5;

        private readonly IStreamCameraService cameraService;

        /// <summary>
        /// The date and company subscriptions made here are removed in OnDestroy, so any new
        /// subscription here needs a matching unsubscribe there.
        /// </summary>
        public CameraChartTimeViewModel(
        INavigationService navigationService, IStreamCameraService cameraService) : base(navigationService)
        {
            this.cameraService = cameraService;

            GotoResreamTabCommand = new DelegateCommand<object>(GotoResreamTab);
            // Created up front so GetChartData can call Clear before any result has arrived.
            chartItemsSource = new ObservableCollection<RestreamChartData>();
            PushToFromDatePageCommand = new DelegateCommand(ExecuteToFromDate);

            SelectVehicleCameraCommand = new DelegateCommand(SelectVehicleCamera);
            SearchCommand = new DelegateCommand(SearchData);
            // Starts on today, with MinTime at 00:00:00 and MaxTime at 23:59:59 of that day.
            selectedDate = DateTime.Now.Date;
            MaxTime = selectedDate.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            MinTime = selectedDate.Date;

            EventAggregator.GetEvent<SelectDateEvent>().Subscribe(UpdateDateTime);
            EventAggregator.GetEvent<SelectedCompanyEvent>().Subscribe(OnCompanyChange);
        }

        /// <summary>
        /// Publishes the view event each time this tab becomes active; becoming inactive publishes
        /// nothing.
        /// </summary>
        public override void OnIsActiveChanged(object sender, EventArgs e)
        {
            if (IsActive)
            {
                EventAggregator.GetEvent<UserBehaviorEvent>().Publish(new UserBehaviorModel
                {
                    Page = MenuKeyEnums.Playback_History,
                    ActionType = UserActionType.View,
                });
            }
        }

        public override void OnPageAppearingFirstTime()
        {
            base.OnPageAppearingFirstTime();
            // Set before loading so the busy state covers the package fetch too; GetChartData or
            // the empty-package branch clears it.
            IsBusy = true;
            GetAllChartData();
        }
        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectDateEvent>().Unsubscribe(UpdateDateTime);
            EventAggregator.GetEvent<SelectedCompanyEvent>().Unsubscribe(OnCompanyChange);
            base.OnDestroy();
        }

        /// <summary>
        /// The three parameters are checked independently, so one navigation can carry more than
        /// one of them.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey(MobileParam.Vehicle))
            {
                var vehicle = parameters.GetValue<Vehicle>(MobileParam.Vehicle);
                if (vehicle != null)
                {
                    // A single vehicle starts a load at once, and its private code is what gets
                    // sent as the vehicle names.
                    LstVehicleView = vehicle.PrivateCode;
                    GetChartData(LstVehicleView);
                }
            }
            if (parameters.ContainsKey(MobileParam.ListVehicleSelected))
            {
                var lstVehicleSelected = parameters.GetValue<List<CameraLookUpVehicleModel>>(MobileParam.ListVehicleSelected);
                if (lstVehicleSelected != null)
                {
                    // Plates and private codes are kept in the same order; plates are what
                    // SearchCommand sends, private codes go to LstVehicleView. Two items give "P1,
                    // P2".
                    var vehiclePlateList = new List<string>();
                    var vehicleView = new List<string>();

                    foreach (var item in lstVehicleSelected)
                    {
                        vehiclePlateList.Add(item.VehiclePlate);
                        vehicleView.Add(item.PrivateCode);
                    }

                    SelectedVehiclePlates = string.Join(", ", vehiclePlateList);
                    LstVehicleView = string.Join(", ", vehicleView);
                }
            }
            // Waits two seconds, then switches to the device playback tab and forwards the same
            // parameters.
            if (parameters.TryGetValue(MobileParam.IsFromBehaviorPage, out bool isFromBehaviorPage) && isFromBehaviorPage)
            {
                TryExecute(async () =>
                {
                    await Task.Delay(2000);
                    await NavigationService.SelectTabAsync(PageName.DevicePlaybackPage, parameters);
                });
            }
        }

        #region --- Public  ---

        public ICommand SelectVehicleCameraCommand { get; }
        public ICommand LoadMoreItemsCommand { get; }
        public ICommand GotoResreamTabCommand { get; }
        public ICommand PushToFromDatePageCommand { get; }
        public ICommand SearchCommand { get; }


        private string selectedVehiclePlates;
        public string SelectedVehiclePlates
        {
            get => selectedVehiclePlates;
            set => SetProperty(ref selectedVehiclePlates, value);
        }
        private string lstVehicleView;
        public string LstVehicleView
        {
            get
            {
                return lstVehicleView;
            }
            set
            {
                SetProperty(ref lstVehicleView, value);
            }
        }
        private ObservableCollection<RestreamChartData> chartItemsSource;
        /// <summary>
        /// Replaced as a whole when a result arrives, so bindings see one property change rather
        /// than one per row.
        /// </summary>
        public ObservableCollection<RestreamChartData> ChartItemsSource
        {
            get => chartItemsSource;
            set => SetProperty(ref chartItemsSource, value);
        }

        private DateTime selectedDate;
        public virtual DateTime SelectedDate
        {
            get
            {
                return selectedDate;
            }
            set
            {
                SetProperty(ref selectedDate, value);
            }
        }
        /// <summary>
        /// Together with MinTime this spans SelectedDate's whole day; both are recomputed whenever
        /// the date changes.
        /// </summary>
        DateTime maxTime;
        public DateTime MaxTime
        {
            get { return maxTime; }
            set { SetProperty(ref maxTime, value); }
        }

        DateTime minTime;
        public DateTime MinTime
        {
            get { return minTime; }
            set { SetProperty(ref minTime, value); }
        }

        #endregion
        /// <summary>
        /// The company id is ignored; when the package cache already has entries, that cache is
        /// reused rather than refetched.
        /// </summary>
        private void OnCompanyChange(int obj)
        {
            GetAllChartData();
        }

        /// <summary>
        /// SelectedVehiclePlates is set only from the multi-select list in OnNavigatedTo.
        /// </summary>
        private void SearchData()
        {
            SafeExecute(() =>
            {
                GetChartData(SelectedVehiclePlates);
            });
        }

        /// <summary>
        /// Asks the service for packages only when the cache is empty. It sends the online vehicles
        /// that have a video camera and whose flags do not hide all features, and caches the
        /// compact form before loading charts.
        /// </summary>
        private void GetAllChartData()
        {
            if (StaticSettings.ListMelleVioPackage != null && StaticSettings.ListMelleVioPackage.Count > 0)
            {
                var vehicle_plate = string.Join(",", StaticSettings.ListMelleVioPackage.Select(v => v.VehiclePlate));
                GetChartData(vehicle_plate);
                return;
            }
            RunOnBackground(async () =>
            {
                return await cameraService.GetPackageByXnPlate(new PackageMelleVioRequest
                {
                    LstPlate = StaticSettings.ListVehicleOnline.Where(v => v.IsVideoCam && !v.Flags.IsHiddenAllFeature()).Select(v => v.VehiclePlate).ToList(),
                    XNCode = CurrentXNCode,

                    SystemType = (int)App.AppType
                });
            }, lst =>
            {
                // Without packages no chart request is made, so IsBusy has to be cleared here or
                // the busy state would stay on.
                if (lst?.Data?.Count > 0)
                {
                    StaticSettings.ListMelleVioPackage = lst.Data.Select(package => new PackageMelleVioDataCompact
                    {
                        IMEI = package.IMEI,
                        ServerServiceInfoEnt = package.ServerServiceInfoEnt,
                        VehiclePlate = package.VehiclePlate,
                        XNCode = package.XNCode
                    }).ToList();

                    // Joined with plain commas; GetChartData strips spaces anyway, so both join
                    // styles end up the same.
                    var vehicle_plate = string.Join(",", StaticSettings.ListMelleVioPackage.Select(v => v.VehiclePlate));
                    GetChartData(vehicle_plate);
                }
                else
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// One request covers every plate in vehicleString for SelectedDate. IsBusy is cleared when
        /// the result callback runs, whether or not rows came back.
        /// </summary>
        private void GetChartData(string vehicleString)
        {
            ChartItemsSource.Clear();

            // Removes every space, so "P1, P2" becomes "P1,P2"; spaces inside a plate are removed
            // as well.
            vehicleString = vehicleString.Replace(" ", string.Empty);

            if (!IsBusy)
            {
                IsBusy = true;
            }


            if (ChartItemsSource.Count > 0)
            {
                ChartItemsSource.Clear();
            }

            // Each new load restarts paging at the first page.
            pageIndex = 0;

            // LanguageID is Vietnamese only when the app language is Vietnamese; any other
            // language falls back to English.
            CameraRestreamRequest request = new CameraRestreamRequest
            {
                CustomerId = CurrentXNCode,
                VehicleNames = vehicleString,
                Date = selectedDate,
                LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
            };
            // The old source is cancelled before it is replaced; replacing it first would lose the
            // only reference to the earlier request's token.
            chartCancellation?.Cancel();
            chartCancellation = new System.Threading.CancellationTokenSource();
            RunOnBackground(async () =>
            {
                return await cameraService.GetVehiclesChartDataByDate(request);
            }, (List<RestreamChartData> res) =>
             {
                 if (res != null && res.Count > 0)
                 {
                     foreach (var item in res)
                     {
                         // Empty time lists get one placeholder channel 1 entry, so every row has
                         // at least one channel.
                         if (item.CloudTimes == null || item.CloudTimes.Count == 0)
                         {
                             item.CloudTimes = FixEmptyData();
                         }

                         if (item.DeviceTimes == null || item.DeviceTimes.Count == 0)
                         {
                             item.DeviceTimes = FixEmptyData();
                             // Rows without device times get a fixed height of 30 instead of a
                             // channel-based one.
                             item.Height = 30;
                         }
                         else
                         {
                             // The lambda names its parameters in swapped order, so it compares
                             // the second item to the first and sorts descending: channels 1, 3, 2
                             // become 3, 2, 1.
                             item.DeviceTimes.Sort((y, x) => x.Channel.CompareTo(y.Channel));
                             // Cloud times are sorted only in this branch; when device times are
                             // empty, they keep the service's order.
                             item.CloudTimes.Sort((y, x) => x.Channel.CompareTo(y.Channel));

                             // Height follows the highest channel number, not the channel count:
                             // channels 1 and 4 give 55 * 4 = 220.
                             item.Height = 55 * item.DeviceTimes.Max(x => x.Channel);
                         }
                     }
                     // Orders rows ascending by plate using culture-aware string comparison.
                     res.Sort((x, y) => string.Compare(x.VehiclePlate, y.VehiclePlate));
                     ChartItemsSource = res.ToObservableCollection();
                 }
                 IsBusy = false;
             }, cancellation: chartCancellation);
        }

        /// <summary>
        /// Returns a new one-entry list on each call, named from the localized channel label plus "
        /// 1", so rows never share an instance.
        /// </summary>
        private List<AppVideoTimeInfor> FixEmptyData()
        {
            return new List<AppVideoTimeInfor>() { new AppVideoTimeInfor()
            {
                Channel = 1,
                ChannelName = Resources.MobileResource.Camera_Lable_Channel + " " + 1.ToString(),

            }
            };

        }

        /// <summary>
        /// Opens the calendar with the current date. UpdateDateTime, subscribed to SelectDateEvent,
        /// is where a picked date is applied.
        /// </summary>
        public virtual void ExecuteToFromDate()
        {
            SafeExecute(async () =>
            {
                NavigationParameters param = new NavigationParameters
                {
                    { MobileParam.DataPicker, SelectedDate},
                    { MobileParam.PickerType, ComboboxType.SelectedDate }
                };
                await NavigationService.NavigateAsync(PageName.SelectDateCalendar, param);
            });
        }

        /// <summary>
        /// Updates the date and its day bounds without reloading; the next GetChartData call uses
        /// the new date. A null response is ignored, and exceptions are logged rather than thrown.
        /// </summary>
        public virtual void UpdateDateTime(PickerDateResponse param)
        {
            try
            {
                if (param != null)
                {
                    SelectedDate = param.Value;
                    // Reads the backing field, which SetProperty has just updated.
                    MaxTime = selectedDate.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                    MinTime = selectedDate.Date;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Sends the plates as one comma-separated string under ListVehicleSelected, while
        /// OnNavigatedTo reads that key back as a list of vehicle models.
        /// </summary>
        private void SelectVehicleCamera()
        {
            NavigationParameters param = new NavigationParameters
            {
                { MobileParam.ListVehicleSelected, SelectedVehiclePlates},
            };
            SafeExecute(async () =>
            {
                await NavigationService.NavigateAsync("BaseNavigationPage/VehicleCameraMultiSelect", param, true, true);
            });
        }

        /// <summary>
        /// Acts only on a Syncfusion item tap. When the tapped plate is in the package cache, the
        /// id and private code come from the matching online vehicle, defaulting to 0 and empty.
        /// Otherwise an online vehicle is required and the plate doubles as the private code; with
        /// neither, nothing happens.
        /// </summary>
        private void GotoResreamTab(object obj)
        {
            try
            {
                if (obj is Syncfusion.ListView.XForms.ItemTappedEventArgs item_view)
                {
                    RestreamChartData item = (RestreamChartData)item_view.ItemData;

                    var vehiclecam = StaticSettings.ListMelleVioPackage?.FirstOrDefault(x => x.VehiclePlate == item.VehiclePlate);
                    if (vehiclecam != null)
                    {
                        var vehicle = StaticSettings.ListVehicleOnline.FirstOrDefault(v => v.VehiclePlate == vehiclecam.VehiclePlate);
                        var vehicledata = new CameraLookUpVehicleModel()
                        {
                            VehiclePlate = vehiclecam.VehiclePlate,
                            VehicleId = vehicle?.VehicleId ?? 0,
                            PrivateCode = vehicle?.PrivateCode ?? string.Empty
                        };
                        // Both branches pass the chart's date and the built vehicle model to the
                        // playback tab.
                        NavigationParameters param = new NavigationParameters
                        {
                            { MobileParam.SelectDate, selectedDate},
                            { MobileParam.VehiclePlate, vehicledata}
                        };
                        SafeExecute(async () =>
                        {
                            await NavigationService.SelectTabAsync($"{PageName.DevicePlaybackPage}", param);
                        });
                    }
                    else
                    {
                        var vehicle = StaticSettings.ListVehicleOnline
                            .FirstOrDefault(x => x.VehiclePlate == item.VehiclePlate);
                        if (vehicle != null)
                        {
                            var vehicledata = new CameraLookUpVehicleModel()
                            {
                                VehiclePlate = item.VehiclePlate,
                                VehicleId = vehicle.VehicleId,
                                PrivateCode = item.VehiclePlate
                            };
                            NavigationParameters param = new NavigationParameters
                            {
                                { MobileParam.SelectDate, selectedDate},
                                { MobileParam.VehiclePlate, vehicledata}
                            };
                            SafeExecute(async () =>
                            {
                                await NavigationService.SelectTabAsync($"{PageName.DevicePlaybackPage}", param);
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged rather than rethrown, including a tapped item whose data
                // is not RestreamChartData.
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }

        }
    }
}
