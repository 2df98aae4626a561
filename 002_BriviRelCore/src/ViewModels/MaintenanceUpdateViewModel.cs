/*
 * Shows the maintenance detail of one service on one vehicle and lets the user save edits to it or
 * delete it. Initialize takes the service ID and the vehicle from navigation parameters, then
 * loads the detail in the background into MaintenanceDetail, whose fields the page edits. Save and
 * delete both call the maintenance service with the stored service ID and vehicle. On success each
 * goes back with the vehicle and a "MaintenanceChanged" flag, publishes
 * OnReloadListMaintenanceVehicleEvent and shows a success message; on failure it shows an error
 * message.
 */
using BriviRel.Core.Helpers;
using Prism.Commands;
using Prism.Navigation;
using System;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Core.Resources;
using System.Collections.ObjectModel;

namespace BriviRel.Core.ViewModels
{
    public class MaintenanceUpdateViewModel : ViewModelBase
    {
        private readonly IMaintenanceService _maintenanceService;

        public MaintenanceUpdateViewModel(INavigationService navigationService,
            IMaintenanceService maintenanceService) : base(navigationService)
        {
            _maintenanceService = maintenanceService;
            SaveMaintenanceVehicleCommand = new DelegateCommand(SaveMaintenanceVehicle);
            DeleteMaintenanceVehicleCommand = new DelegateCommand(DeleteMaintenanceVehicle);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Guid MaintenanceServiceID;
            Vehicle vehicle;
            // Both keys are needed, and with either one missing neither value is stored; the
            // detail fetch below runs in every case.
            if (parameters.TryGetValue("MaintenanceServiceID", out MaintenanceServiceID)
                && parameters.TryGetValue("Vehicle", out vehicle))
            {
                SelectedVehicle = vehicle;
                SelectedServiceID = MaintenanceServiceID;
            }
            GetDetailMaintenance();
        }

        #region Properties
        public DelegateCommand SaveMaintenanceVehicleCommand { get; set; }

        public DelegateCommand DeleteMaintenanceVehicleCommand { get; set; }

        /// <summary>
        /// Starts as an empty response so bindings have an object before the fetch ends; the fetch
        /// then replaces the whole instance.
        /// </summary>
        MaintenanceDetailResponse maintenanceDetail = new MaintenanceDetailResponse();
        public MaintenanceDetailResponse MaintenanceDetail
        {
            get { return maintenanceDetail; }
            set { SetProperty(ref maintenanceDetail, value); }
        }

        Vehicle selectedVehicle;
        public Vehicle SelectedVehicle
        {
            get { return selectedVehicle; }
            set { SetProperty(ref selectedVehicle, value); }
        }

        /// <summary>
        /// Set once in Initialize and used alike by the fetch, save and delete calls.
        /// </summary>
        Guid SelectedServiceID;
        #endregion

        #region Methods
        void GetDetailMaintenance()
        {
            RunOnBackground(async () =>
            {
                // The language argument follows the app language: Vietnamese when it is
                // Vietnamese, otherwise English.
                return await _maintenanceService.GetMaintenanceDetail(SelectedServiceID, SelectedVehicle.VehicleId, (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English));
            }, obj => {
                MaintenanceDetail = obj;
            });
        }

        void SaveMaintenanceVehicle()
        {
            SafeExecute(async () => {
                // The HUD stays up for the length of the using block and is disposed when the
                // block exits, whatever the result.
                using (var hud = new HUDService())
                {
                    // The request carries a list with exactly one config, built from the edited
                    // detail and keyed to the stored service ID.
                    ObservableCollection<VehicleMaintenanceConfig> ListVehicleMaintainConfig = new ObservableCollection<VehicleMaintenanceConfig>()
                    {
                        new VehicleMaintenanceConfig(){
                            FK_ServiceID = SelectedServiceID,
                            NextMaintainDate = MaintenanceDetail.NextMaintainDate,
                            Amount = MaintenanceDetail.Amount,
                            NormKm = MaintenanceDetail.NormKm,
                            NormHour = MaintenanceDetail.NormHour,
                            KmOfAlertBefore = MaintenanceDetail.KmOfAlertBefore,
                            HourOfAlertBefore = MaintenanceDetail.HourOfAlertBefore,
                        }
                    };

                    // Vehicle, company and user come from page and base-class state, while the
                    // date and accumulated counters come from the edited detail.
                    var maintenanceVehicle = new CreateUpdateMaintenanceVehicleRequest()
                    {
                        FK_VehicleID = SelectedVehicle.VehicleId,
                        FK_CompanyID = CurrentComanyID,
                        MaintainDate = MaintenanceDetail.MaintainDate,
                        AccumulationKm = MaintenanceDetail.AccumulationKm,
                        AccumulationMachineOn = MaintenanceDetail.AccumulationMachineOn,
                        UserID = UserInfo.UserId,
                        ListVehicleMaintainConfig = ListVehicleMaintainConfig
                    };
                    var result = await _maintenanceService.UpdateMaintenanceVehicle(maintenanceVehicle);
                    if (result)
                    {
                        var parameters = new NavigationParameters
                        { 
                            { "Vehicle", SelectedVehicle },
                            { "MaintenanceChanged",true } 
                        };
                        // Going back first hands "Vehicle" and "MaintenanceChanged" to the
                        // previous page; the reload event is published after that, for any
                        // listener that refreshes the vehicle maintenance list.
                        await NavigationService.GoBackAsync(parameters);
                        EventAggregator.GetEvent<OnReloadListMaintenanceVehicleEvent>().Publish();
                        DisplayMessage.ShowMessageSuccess("Sửa bảo dưỡng thành công", 5000);
                    }
                    else
                    {
                        DisplayMessage.ShowMessageError("Sửa bảo dưỡng thất bại", 5000);
                    }
                }
            });
        }

        void DeleteMaintenanceVehicle()
        {
            SafeExecute(async () =>
            {
                // Deletion needs CheckPermision(478) to pass; without it an error is shown and no
                // dialog appears.
                if (CheckPermision(478))
                {
                    // Only OK on the confirmation proceeds, and Cancel ends the command with
                    // nothing changed.
                    bool result = await PageDialog.DisplayAlertAsync("Xác nhận xóa", "Bạn chắc chắc muốn xóa hạng mục bảo dưỡng này của phương tiện?", MobileResource.Common_Button_OK, MobileResource.Common_Button_Cancel);
                    if (result)
                    {
                        using (var hud = new HUDService())
                        {
                            // Deletes by the same service ID and vehicle the detail was loaded
                            // for.
                            var flag = await _maintenanceService.DeleteMaintenanceVehicle(SelectedServiceID, SelectedVehicle.VehicleId);
                            if (flag)
                            {
                                var parameters = new NavigationParameters
                                { 
                                    { "Vehicle", SelectedVehicle },
                                    { "MaintenanceChanged",true } 
                                };
                                await NavigationService.GoBackAsync(parameters);
                                EventAggregator.GetEvent<OnReloadListMaintenanceVehicleEvent>().Publish();
                                DisplayMessage.ShowMessageSuccess("Xóa bảo dưỡng thành công", 5000);
                            }
                            else
                            {
                                DisplayMessage.ShowMessageError("Xóa bảo dưỡng thất bại", 5000);
                            }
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
    }
}
