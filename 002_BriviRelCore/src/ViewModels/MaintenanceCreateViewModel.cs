/*
 * Lets the user record a maintenance entry for one vehicle: it loads the vehicle's accumulated km
 * and machine-on totals and a list of default maintenance services, lets the user pick dates and
 * edit or remove services, then sends everything in one create request. Initialize must receive
 * the service IDs, the vehicle and the origin flag before either load runs. Date pickers are
 * opened by navigation, and their answers come back through SelectDateEvent to UpdateDate, which
 * routes them by PickerType: either the maintenance-date type or an item's Order.
 * SelectedMaintenanceDate feeds the accumulation query, each item's next-date calculation and the
 * save request.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Extensions;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Newtonsoft.Json;
using BriviRel.Service;

namespace BriviRel.Core.ViewModels
{
    public class MaintenanceCreateViewModel : ViewModelBase
    {
        #region Fields
        private readonly IMaintenanceService _maintenanceService;
        /// <summary>
        /// Set from navigation in Initialize; on a successful save, true goes straight back to the
        /// root page, while false goes back with the vehicle and a MaintenanceChanged flag, which
        /// MaintenanceDetailViewModel.OnNavigatedTo checks before reloading its list.
        /// </summary>
        private bool IsFromMaintenanceList;
        /// <summary>
        /// Items get Order values starting at 2 when loaded, and Order doubles as the picker type
        /// for that item's next-date calendar.
        /// </summary>
        private ObservableCollection<MaintenanceServiceDefaultResponse> listMaintenanceServiceDefault = new ObservableCollection<MaintenanceServiceDefaultResponse>();
        /// <summary>
        /// Filled by GetMaintenanceVehicleAccumulationInfo for SelectedMaintenanceDate; its
        /// AccumulationKm and AccumulationMachineOn go into the save request unchanged.
        /// </summary>
        private VehicleAccumulationInfoResponse vehicleAccumulationInfo = new VehicleAccumulationInfoResponse();
        private Vehicle selectedVehicle = new Vehicle();
        /// <summary>
        /// Starts at the current moment, and UpdateDate keeps it from moving past DateTime.Now.
        /// </summary>
        private DateTime selectedMaintenanceDate = DateTime.Now;
        #endregion

        #region Constructor
        public MaintenanceCreateViewModel(INavigationService navigationService
            , IMaintenanceService maintenanceService) : base(navigationService)
        {
            _maintenanceService = maintenanceService;

            ToogleInfoCommand = new DelegateCommand<object>(ToogleInfo);

            SaveMaintenanceVehicleCommand = new DelegateCommand(SaveMaintenanceVehicle);

            SelectMaintenanceDateCommand = new DelegateCommand(SelectMaintenanceDate);

            SelectNextMaintenanceDateCommand = new DelegateCommand<object>(SelectNextMaintenanceDate);

            CalculateNextMaintenanceVehicleCommand = new DelegateCommand<object>(CalculateNextMaintenanceVehicle);

            DeleteMaintenanceVehicleCommand = new DelegateCommand<object>(DeleteMaintenanceVehicle);

            // Subscribed in the constructor, so every date published on this event reaches
            // UpdateDate; a PickerType matching neither the maintenance type nor any item's Order
            // changes nothing.
            this.EventAggregator.GetEvent<SelectDateEvent>().Subscribe(UpdateDate);
        }

        #endregion

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // All three parameters must be present with these exact types; if any is missing
            // nothing is loaded and the list stays empty, so a save would send no service configs.
            if (parameters.TryGetValue("MaintenanceServiceID", out List<Guid> ListMaintenanceServiceID)
                && parameters.TryGetValue("Vehicle", out Vehicle vehicle)
                && parameters.TryGetValue("IsFromMaintenanceList", out bool isfromMaintenanceList))
            {
                SelectedVehicle = vehicle;
                IsFromMaintenanceList = isfromMaintenanceList;

                // Both queries read SelectedVehicle and the current SelectedMaintenanceDate; the
                // service list does not use the accumulation result.
                GetMaintenanceVehicleAccumulationInfo();

                GetListMaintenanceServiceDefault(ListMaintenanceServiceID);
            }
        }

        #region Commands
        public DelegateCommand<object> ToogleInfoCommand { get; set; }
        public DelegateCommand SaveMaintenanceVehicleCommand { get; set; }
        public DelegateCommand SelectMaintenanceDateCommand { get; set; }
        public DelegateCommand<object> CalculateNextMaintenanceVehicleCommand { get; set; }
        public DelegateCommand<object> SelectNextMaintenanceDateCommand { get; set; }

        public DelegateCommand<object> DeleteMaintenanceVehicleCommand { get; set; }
        #endregion

        #region Properties
        public ObservableCollection<MaintenanceServiceDefaultResponse> ListMaintenanceServiceDefault
        {
            get => listMaintenanceServiceDefault;
            set => SetProperty(ref listMaintenanceServiceDefault, value);
        }

        public VehicleAccumulationInfoResponse VehicleAccumulationInfo
        {
            get => vehicleAccumulationInfo;
            set => SetProperty(ref vehicleAccumulationInfo, value);
        }

        public Vehicle SelectedVehicle
        {
            get => selectedVehicle;
            set => SetProperty(ref selectedVehicle, value);
        }

        public DateTime SelectedMaintenanceDate
        {
            get => selectedMaintenanceDate;
            set => SetProperty(ref selectedMaintenanceDate, value);
        }
        #endregion

        private void ToogleInfo(object obj)
        {
            SafeExecute(() =>
            {
                // Matches rows by ServiceID rather than by reference and sets each match to the
                // negation of the tapped item's IsToogleOn.
                if (obj is MaintenanceServiceDefaultResponse item)
                {
                    foreach (MaintenanceServiceDefaultResponse itemSelected in ListMaintenanceServiceDefault)
                    {
                        if (itemSelected.ServiceID == item.ServiceID)
                        {
                            itemSelected.IsToogleOn = !item.IsToogleOn;
                        }
                    }
                }
            });
        }

        private void SaveMaintenanceVehicle()
        {
            SafeExecute(async () =>
            {
                // The HUD covers the request build, the service call and the navigation, and it is
                // disposed when the block exits, whether the block succeeds or throws.
                using (new HUDService())
                {
                    ObservableCollection<VehicleMaintenanceConfig> listvehiclemaintenanceconfig = new ObservableCollection<VehicleMaintenanceConfig>();
                    // One config is built per remaining row, in list order; rows removed with
                    // DeleteMaintenanceVehicle are simply absent.
                    foreach (MaintenanceServiceDefaultResponse item in ListMaintenanceServiceDefault)
                    {
                        listvehiclemaintenanceconfig.Add(new VehicleMaintenanceConfig()
                        {
                            FK_ServiceID = item.ServiceID,
                            NextMaintainDate = item.NextMaintenanceDate,
                            Amount = item.Amount,
                            NormHour = item.NormHour,
                            NormKm = item.NormKm,
                            KmOfAlertBefore = item.KmOfAlertBefore,
                            HourOfAlertBefore = item.HourOfAlertBefore
                        });
                    }

                    // The km and machine-on totals come from the last accumulation query, so they
                    // match SelectedMaintenanceDate only if that query has completed since the
                    // date last changed.
                    CreateUpdateMaintenanceVehicleRequest createUpdateMaintenanceVehicleRequest = new CreateUpdateMaintenanceVehicleRequest()
                    {
                        FK_VehicleID = SelectedVehicle.VehicleId,
                        FK_CompanyID = CurrentComanyID,
                        MaintainDate = SelectedMaintenanceDate,
                        AccumulationKm = VehicleAccumulationInfo.AccumulationKm,
                        AccumulationMachineOn = VehicleAccumulationInfo.AccumulationMachineOn,
                        UserID = UserInfo.UserId,
                        ListVehicleMaintainConfig = listvehiclemaintenanceconfig
                    };

                    InsertVehicleMaintenanceResponse result = await _maintenanceService.CreateMaintenanceVehicle(createUpdateMaintenanceVehicleRequest);

                    if (result.IsSuccess)
                    {
                        if (IsFromMaintenanceList)
                        {
                            await NavigationService.GoBackToRootAsync();
                        }
                        else
                        {
                            // These two keys are what MaintenanceDetailViewModel.OnNavigatedTo
                            // needs in order to reload the detail list for this vehicle.
                            var param = new NavigationParameters
                            {
                                { "Vehicle", SelectedVehicle },
                                { "MaintenanceChanged", true }
                            };
                            await NavigationService.GoBackToRootAsync(param);
                        }

                        // Published after navigation; MaintenanceDetailViewModel subscribes
                        // SearchData to this event, so it refetches with its current filters.
                        this.EventAggregator.GetEvent<OnReloadListMaintenanceVehicleEvent>().Publish();
                        DisplayMessage.ShowMessageSuccess("Thêm bảo dưỡng thành công", 5000);
                    }
                    else
                    {
                        // ErrorMessage is a resource key whose text is used as a format string;
                        // CurrentRowDate fills its placeholder as dd/MM/yyyy, or with an empty
                        // string when no date came back.
                        DisplayMessage.ShowMessageError(String.Format(MobileResource.Get(result.ErrorMessage), result.CurrentRowDate?.ToString("dd/MM/yyyy")), 5000);
                    }
                }
            });
        }

        private void SelectMaintenanceDate()
        {
            SafeExecute(async () =>
            {
                // The calendar receives the current date and the Maintenance picker type, and
                // UpdateDate uses that type to apply the answer to SelectedMaintenanceDate.
                var navigationParams = new NavigationParameters
                {
                    { "DataPicker", SelectedMaintenanceDate },
                    { "PickerType", (int)CalendarPickerType.Maintenance }
                };

                await NavigationService.NavigateAsync(PageNames.SelectDateCalendar, navigationParams);
            });
        }

        private void SelectNextMaintenanceDate(object obj)
        {
            SafeExecute(async () =>
            {
                if (obj is MaintenanceServiceDefaultResponse item)
                {
                    // PickerType carries the item's Order so UpdateDate can tell which row the
                    // chosen date belongs to; with Order 3, only the row whose Order is 3 is
                    // updated.
                    var navigationParams = new NavigationParameters
                    {
                        { "DataPicker", item.NextMaintenanceDate },
                        { "PickerType", item.Order }
                    };
                    await NavigationService.NavigateAsync(PageNames.SelectDateCalendar, navigationParams);
                }
            });
        }

        private void DeleteMaintenanceVehicle(object obj)
        {
            SafeExecute(async () =>
            {
                if (obj is MaintenanceServiceDefaultResponse selected)
                {
                    var isAccept = await PageDialog.DisplayAlertAsync("Xác nhận xóa"
                        , "Bạn chắc chắc muốn xóa hạng mục bảo dưỡng này của phương tiện?", MobileResource.Common_Button_OK
                        , MobileResource.Common_Button_Cancel);

                    if (isAccept)
                    {
                        // Enumerates a ToList snapshot because removing from the
                        // ObservableCollection while enumerating it directly would throw. Every
                        // row with the selected ServiceID is removed, and only from the local
                        // list, with no service call.
                        foreach (MaintenanceServiceDefaultResponse item in ListMaintenanceServiceDefault.ToList())
                        {
                            if (item.ServiceID == selected.ServiceID)
                            {
                                ListMaintenanceServiceDefault.Remove(item);
                            }
                        }
                    }
                }
            });
        }

        #region api

        /// <summary>
        /// Queries the totals for the vehicle at SelectedMaintenanceDate and replaces
        /// VehicleAccumulationInfo when the result arrives; it is called on load and after each
        /// maintenance-date change.
        /// </summary>
        public void GetMaintenanceVehicleAccumulationInfo()
        {
            RunOnBackground(async () =>
            {
                return await _maintenanceService.GetVehicleAccumulationInfo(CurrentComanyID, SelectedVehicle.VehicleId, SelectedMaintenanceDate);
            }, (obj) =>
            {
                VehicleAccumulationInfo = obj;
            });
        }

        private void UpdateDate(PickerDateResponse parameters)
        {
            // A future date is stored and then reset to DateTime.Now with an error, so picking
            // tomorrow leaves the current time as the maintenance date.
            if (parameters.PickerType == (int)CalendarPickerType.Maintenance)
            {
                SelectedMaintenanceDate = parameters.Value;
                if (SelectedMaintenanceDate > DateTime.Now)
                {
                    DisplayMessage.ShowMessageError("Vui lòng chọn ngày bảo dưỡng bé hơn hoặc bằng ngày hiện tại", 5000);
                    SelectedMaintenanceDate = DateTime.Now;
                }

                /// Gọi ra lại số giờ hoạt động, số km hoạt động ở ngày ngày bảo dưỡng đc chọn để update lại bảng thông tin load từ màn trước
                GetMaintenanceVehicleAccumulationInfo();
            }
            // This loop runs for every event, also after the maintenance-date branch, so a
            // PickerType equal to both the maintenance type and an item's Order updates both.
            // Existing next dates are not recomputed when the maintenance date changes.
            foreach (MaintenanceServiceDefaultResponse item in ListMaintenanceServiceDefault)
            {
                if (parameters.PickerType == item.Order)
                {
                    item.NextMaintenanceDate = parameters.Value;
                    // A next date earlier than the maintenance date is replaced by DateTime.Now,
                    // not by the maintenance date, and an error is shown.
                    if (item.NextMaintenanceDate < SelectedMaintenanceDate)
                    {
                        DisplayMessage.ShowMessageError("Vui lòng chọn ngày bảo dưỡng kế tiếp lớn hơn hoặc bằng ngày bảo dưỡng", 5000);
                        item.NextMaintenanceDate = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Hàm lấy  danh sách Hạng mục bảo dưỡng có sẵn
        /// </summary>
        private void GetListMaintenanceServiceDefault(List<Guid> list)
        {
            RunOnBackground(async () =>
            {
                MaintenanceServiceDefaultRequest request = new MaintenanceServiceDefaultRequest()
                {
                    VehicleID = SelectedVehicle.VehicleId,
                    ServiceID = list,
                    CompanyID = CurrentComanyID,
                    LanguageID = Settings.CurrentLanguage == CultureCountry.Vietnamese ? (int)LanguageType.Vietnamese : (int)LanguageType.English
                };
                return await _maintenanceService.GetMaintenanceVehicleDefault(request);
            }, (lst) =>
            {
                // stt is incremented before use, so the first item gets Order 2, the second 3 and
                // so on. The collection is assigned only after every item is numbered and
                // calculated, so the view receives one replacement.
                int stt = 1;
                foreach (MaintenanceServiceDefaultResponse item in lst)
                {
                    stt = stt + 1;
                    item.Order = stt;
                    Calculate(item); /// Lấy ra số ngày bảo dưỡng kế tiếp
                }
                ListMaintenanceServiceDefault = lst.ToObservableCollection();
            }, null, null, null, true);
        }

        /// <summary>
        /// Adds a day count to SelectedMaintenanceDate according to the company norm type: 1 uses
        /// NormKm × DayFactor, 2 uses NormHour × DayFactor, and any other value uses the smaller of
        /// the two. Example: NormKm 100, NormHour 50 and DayFactor 2 give 200 days for type 1, 100
        /// for type 2 and min(200, 100) = 100 otherwise.
        /// </summary>
        private void Calculate(MaintenanceServiceDefaultResponse item)
        {
            if (CompanyConfigurationHelper.TypeNormMaintain == 1) ///Tính theo km                                                    
            {
                item.NextMaintenanceDate = SelectedMaintenanceDate.AddDays(item.NormKm * item.DayFactor);
            }
            else if (CompanyConfigurationHelper.TypeNormMaintain == 2) ///Tính theo giờ
            {
                item.NextMaintenanceDate = SelectedMaintenanceDate.AddDays(item.NormHour * item.DayFactor);
            }
            else
            {
                item.NextMaintenanceDate = SelectedMaintenanceDate.AddDays(Math.Min(item.NormKm * item.DayFactor, item.NormHour * item.DayFactor));
            }
        }

        /// <summary>
        /// Recomputes the next date of each row with the tapped ServiceID from the current
        /// SelectedMaintenanceDate, overwriting any date picked by hand.
        /// </summary>
        private void CalculateNextMaintenanceVehicle(object obj)
        {
            if (obj is MaintenanceServiceDefaultResponse item)
            {
                foreach (MaintenanceServiceDefaultResponse itemSelected in ListMaintenanceServiceDefault)
                {
                    if (itemSelected.ServiceID == item.ServiceID)
                    {
                        Calculate(itemSelected);
                    }
                }
            }
        }

        #endregion
    }
}
