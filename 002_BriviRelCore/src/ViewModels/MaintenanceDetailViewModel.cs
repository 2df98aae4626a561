/*
 * Shows the maintenance items of one vehicle and filters them by service type and status.
 * Initialize subscribes to the combobox and reload events, then, given a Vehicle, loads the
 * service types for the type filter and the detail list. Each filter picker opens a combobox page
 * whose answer comes back through SelectComboboxEvent to UpdateCombobox, which only stores the new
 * filter. SearchData or the reload event then refetches the list with the current filters. Rows
 * open the update page behind a permission check, and the create command opens the selection page
 * for a new entry.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using BriviRel.Service;
using BriviRel.Utilities.Extensions;

namespace BriviRel.Core.ViewModels
{
    public class MaintenanceDetailViewModel : ViewModelBase
    {
        #region Fields
        private readonly IMaintenanceService _maintenanceService;

        /// <summary>
        /// Null until a Vehicle parameter arrives; GetListMaintenanceVehicleDetail reads its
        /// VehicleId, so SearchData needs it set first.
        /// </summary>
        private Vehicle selectedVehicle;

        /// <summary>
        /// A plain list with no change notification, filled by GetListMaintenanceServiceType and
        /// read only when the type combobox is built, so opening that picker before the load
        /// finishes shows an empty list.
        /// </summary>
        private List<MaintenanceServiceTypeResponse> ListMaintenanceServiceType = new List<MaintenanceServiceTypeResponse>();

        /// <summary>
        /// A fixed set of three statuses for the status filter, each named through ToDescription of
        /// its enum value.
        /// </summary>
        private readonly List<MaintenanceStatusResponse> ListMaintenanceStatus = new List<MaintenanceStatusResponse>
        {
            new MaintenanceStatusResponse
            {
                StatusID = (int)MaintenanceStatusTypes.New,
                StatusName =  MaintenanceStatusTypes.New.ToDescription()
            },
            new MaintenanceStatusResponse
            {
                StatusID = (int)MaintenanceStatusTypes.Plannend,
                StatusName = MaintenanceStatusTypes.Plannend.ToDescription()
            },
            new MaintenanceStatusResponse
            {
                StatusID = (int)MaintenanceStatusTypes.Overdue,
                StatusName = MaintenanceStatusTypes.Overdue.ToDescription()
            }
        };

        /// <summary>
        /// Starts as an empty object and is replaced, not mutated, by UpdateCombobox; its ServiceID
        /// is sent as the type filter.
        /// </summary>
        private MaintenanceServiceTypeResponse selectedMaintenanceServiceType
         = new MaintenanceServiceTypeResponse();

        private MaintenanceStatusResponse selectedMaintenanceStatus
            = new MaintenanceStatusResponse();

        private MaintenanceVehicleDetailResponse listMaintenanceVehicleDetail
            = new MaintenanceVehicleDetailResponse();
        #endregion

        #region Constructor
        public MaintenanceDetailViewModel(INavigationService navigationService
            , IMaintenanceService maintenanceService) : base(navigationService)
        {
            _maintenanceService = maintenanceService;

            CreateMaintenanceVehicleCommand = new DelegateCommand(CreateMaintenanceVehicle);

            ViewDetailMaintenanceCommand = new DelegateCommand<object>(ViewDetailMaintenance);

            SelectMaintenanceServiceTypeCommand = new DelegateCommand(SelectMaintenanceServiceType);

            SelectMaintenanceStatusCommand = new DelegateCommand(SelectMaintenanceStatus);

            SearchDataCommand = new DelegateCommand(SearchData);
        }
        #endregion

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // OnReloadListMaintenanceVehicleEvent is what the create page publishes after saving,
            // so SearchData refetches with whatever filters are selected at that moment.
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);

            EventAggregator.GetEvent<OnReloadListMaintenanceVehicleEvent>().Subscribe(SearchData);

            // Service types are loaded only here, once per Vehicle parameter; coming back through
            // OnNavigatedTo reloads only the detail list.
            if (parameters.TryGetValue("Vehicle", out Vehicle trip))
            {
                SelectedVehicle = trip;
                GetListMaintenanceServiceType();
                GetListMaintenanceVehicleDetail();
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Both keys must be present; the create page sends them when it was not opened from
            // the maintenance list, so returning after a save refreshes this vehicle's list.
            if (parameters.ContainsKey("MaintenanceChanged")
                && parameters.TryGetValue("Vehicle", out Vehicle trip))
            {
                SelectedVehicle = trip;
                GetListMaintenanceVehicleDetail();
            }
        }

        #region Commands
        public DelegateCommand CreateMaintenanceVehicleCommand { get; set; }

        public DelegateCommand<object> ViewDetailMaintenanceCommand { get; set; }

        public DelegateCommand SelectMaintenanceServiceTypeCommand { get; set; }

        public DelegateCommand SelectMaintenanceStatusCommand { get; set; }

        public DelegateCommand SearchDataCommand { get; set; }

        #endregion
        #region Properties

        public MaintenanceServiceTypeResponse SelectedMaintenanceServiceType
        {
            get => selectedMaintenanceServiceType;
            set => SetProperty(ref selectedMaintenanceServiceType, value);
        }
        public MaintenanceStatusResponse SelectedMaintenanceStatus
        {
            get => selectedMaintenanceStatus;
            set => SetProperty(ref selectedMaintenanceStatus, value);
        }

        public MaintenanceVehicleDetailResponse ListMaintenanceVehicleDetail
        {
            get => listMaintenanceVehicleDetail;
            set => SetProperty(ref listMaintenanceVehicleDetail, value);
        }
        public Vehicle SelectedVehicle
        {
            get => selectedVehicle;
            set => SetProperty(ref selectedVehicle, value);
        }
        #endregion

        #region Comands

        private void CreateMaintenanceVehicle()
        {
            SafeExecute(async () =>
            {
                var navigationParams = new NavigationParameters
                {
                    { "Vehicle", SelectedVehicle }
                };

                await NavigationService.NavigateAsync(PageNames.MaintenanceSelectPage, navigationParams, false, true);
            });

        }

        private void SelectMaintenanceServiceType()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> list = new List<ComboboxRequest>();

                // The All entry is added only when types exist, so with no types loaded the
                // combobox gets an empty list. Its key, Guid.Empty, becomes the ServiceID filter
                // when chosen.
                if (ListMaintenanceServiceType != null && ListMaintenanceServiceType.Count > 0)
                {
                    list.Add(new ComboboxRequest()
                    {
                        Key = Guid.Empty,
                        Value = "Tất cả"
                    });

                    foreach(MaintenanceServiceTypeResponse item in ListMaintenanceServiceType)
                    {
                        list.Add(new ComboboxRequest()
                        {
                            Key = item.ServiceID,
                            Value = item.ServiceName
                        });
                    }
                }

                var navigationParams = new NavigationParameters
                {
                    { "dataCombobox", list }
                    , {"ComboboxType", ComboboxType.Other }
                    , {"Title", "Chọn hạng mục bảo dưỡng"}
                };
                await NavigationService
                    .NavigateAsync($"{PageNames.BaseNavigationPage}/{PageNames.ComboboxPage}", navigationParams, true);
            });
        }

        private void SelectMaintenanceStatus()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> list = new List<ComboboxRequest>();

                // The status list always holds three entries, so All with key 0 always comes
                // first, followed by the three statuses keyed by StatusID.
                if (ListMaintenanceStatus != null && ListMaintenanceStatus.Count > 0)
                {
                    list.Add(new ComboboxRequest()
                    {
                        Key = 0,
                        Value = "Tất cả"
                    });

                    foreach (MaintenanceStatusResponse item in ListMaintenanceStatus)
                    {
                        list.Add(new ComboboxRequest()
                        {
                            Key = item.StatusID,
                            Value = item.StatusName
                        });
                    }
                }

                var navigationParams = new NavigationParameters
                {
                    { "dataCombobox", list }
                    , {"ComboboxType", ComboboxType.Other2}
                    , {"Title", "Chọn trạng thái" }
                };
                await NavigationService.
                    NavigateAsync($"{PageNames.BaseNavigationPage}/{PageNames.ComboboxPage}", navigationParams, true);
            });
        }
        #endregion Comands

        #region Handle Events
        public override void UpdateCombobox(ComboboxResponse parameters)
        {
            // The key is unboxed, so it must be a Guid for Other and an int for Other2, as the
            // lists built above supply; any other boxed type throws InvalidCastException. Only the
            // selection changes here; the list is reloaded by SearchData.
            if (parameters.ComboboxType == ComboboxType.Other)
            {
                SelectedMaintenanceServiceType = new MaintenanceServiceTypeResponse()
                {
                    ServiceID = (Guid)parameters.Key,
                    ServiceName = parameters.Value
                };
            }

            if (parameters.ComboboxType == ComboboxType.Other2)
            {
                SelectedMaintenanceStatus = new MaintenanceStatusResponse()
                {
                    StatusID = (int)parameters.Key,
                    StatusName = parameters.Value
                };
            }
        }
        private void ViewDetailMaintenance(object obj)
        {
            SafeExecute(async () =>
            {
                // The permission check comes first, so a tap without permission shows the error
                // even when the tapped object is not a MaintenanceDetail.
                if (CheckPermision(477))
                {
                    if (obj is MaintenanceDetail navi)
                    {
                        if (navi != null)
                        {
                            // The update page gets the row's FK_ServiceID and the same Vehicle
                            // this page holds.
                            var navigationParams = new NavigationParameters
                            {
                                { "MaintenanceServiceID", navi.FK_ServiceID },
                                { "Vehicle", SelectedVehicle }
                            };

                            await NavigationService.NavigateAsync(PageNames.MaintenanceUpdatePage, navigationParams, false, true);
                        }
                    }
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn không có quyền thực hiện chức năng này", 5000);
                }
            });
        }
        #endregion

        #region Get Api
        private void GetListMaintenanceVehicleDetail()
        {
            RunOnBackground(async () =>
            {
                // Built from the filters at call time. StatusID is cast straight to
                // MaintenanceStatusTypes, so the All key 0 is sent as enum value 0, and All types
                // is sent as Guid.Empty. Vietnamese is sent when that is the current language, and
                // English for any other.
                MaintenanceVehicleDetailRequest request = new MaintenanceVehicleDetailRequest()
                {
                    CompanyID = CurrentComanyID,
                    VehicleID = SelectedVehicle.VehicleId,
                    ServiceID = SelectedMaintenanceServiceType.ServiceID,
                    LanguageID = Settings.CurrentLanguage == CultureCountry.Vietnamese ? (int)LanguageType.Vietnamese : (int)LanguageType.English,
                    MaintenanceStatus = (MaintenanceStatusTypes)(SelectedMaintenanceStatus.StatusID)
                };
                return await _maintenanceService.GetListMaintenanceVehicleDetail(request);
            }, (lst) =>
            {
                ListMaintenanceVehicleDetail = lst;
            }, null, null, null, true);
        }

        private void GetListMaintenanceServiceType()
        {
            RunOnBackground(async () =>
            {
                return await _maintenanceService.GetListMaintenanceServiceType(this.CurrentComanyID
                , Settings.CurrentLanguage == CultureCountry.Vietnamese ? (int)LanguageType.Vietnamese : (int)LanguageType.English
                , SelectedVehicle.VehicleId);
            }, (lst) =>
            {
                ListMaintenanceServiceType = lst;
            });
        }

        /// <summary>
        /// Serves both the search command and the reload event, wrapping the reload in SafeExecute.
        /// </summary>
        private void SearchData()
        {
            SafeExecute(() =>
            {
                GetListMaintenanceVehicleDetail();
            });
        }
        #endregion


    }
}
