/*
 * Backs a popup that hides one vehicle, whose ID comes from the "VehicleIDHide" navigation
 * parameter and is kept in _vehicleIDHide for the commands. The two hide commands share one flow:
 * check the VehicleHide permission, send one SendHideVehicle request with a single flag entry,
 * then, on success, update the matching cached vehicle in StaticSettings.ListVehicleOnline,
 * publish HideVehicleEvent with the ID and go back. They differ only in the flag set:
 * IsHiddenOnline for the online page, IsHiddenAll for every screen. Skip just goes back.
 */
using BriviRel.Core.Events;
using BriviRel.Core.Extensions;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace BriviRel.Core.ViewModels
{
    public class HideVehiclePopupViewModel : ViewModelBase
    {
        private readonly IVehicleHideService _vehicleHideService;
        /// <summary>
        /// Stays 0 if the popup was opened without a VehicleIDHide parameter, and the requests are
        /// then sent with vehicle ID 0.
        /// </summary>
        long _vehicleIDHide;
        public HideVehiclePopupViewModel(INavigationService navigationService, IVehicleHideService vehicleHideService) : base(navigationService)
        {
            _vehicleHideService = vehicleHideService;
            SkipCommand = new DelegateCommand(Skip);
            HideAllCommand = new DelegateCommand(HideFromAllPage);
            HideOnlineCommand = new DelegateCommand(HideVehicleOnline);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // When the key is absent the field keeps its earlier value.
            if (parameters.TryGetValue("VehicleIDHide", out long vehicleId))
            {
                _vehicleIDHide = vehicleId;
            }
        }

        #region Command
        public ICommand HideOnlineCommand { get; private set; }
        public ICommand HideAllCommand { get; private set; }
        public ICommand SkipCommand { get; private set; }
        #endregion

        /// <summary>
        /// async void means exceptions cannot reach the command caller, so the whole body is
        /// wrapped in try/catch, and failures from the service call or navigation are only logged.
        /// </summary>
        private async void HideVehicleOnline()
        {
            try
            {
                // Permission is checked before the HUDService scope or any network call, so a
                // denied user only sees the error message and the popup stays open.
                if (!CheckPermision((int)EN_Permission.VehicleHide))
                {
                    DisplayMessage.ShowMessageError(Resources.MobileResource.Common_Message_NotPermission, 5000);
                    return;
                }

                // The using block disposes the HUDService object when the request and its
                // follow-up handling finish or throw.
                using (new HUDService(""))
                {
                    //Gọi API Ẩn xe
                    var hideVehicleResult = await _vehicleHideService.SendHideVehicle(new SendVehicleHideRequest()
                    {
                        CompanyID = CurrentComanyID,
                        Note = "Ẩn xe trang Online từ danh sách xe trên App",
                        Reason = 2,
                        UpdatedByUser = UserInfo.UserId,
                        VehicleFlagRequest = new List<UpdateVehicleFlagRequest>()
                        {
                            new UpdateVehicleFlagRequest()
                            {
                                // Only IsHiddenOnline is true here. Convert.ToInt32 narrows the
                                // long ID, and an ID outside the int range throws
                                // OverflowException, which ends in the catch below.
                                IsBGTForward = false,
                                IsHiddenAll = false,
                                IsHiddenOnline = true,
                                Pk_VehicleID = Convert.ToInt32(_vehicleIDHide),
                            }
                        }
                    });
                    if (hideVehicleResult)
                    {
                        DisplayMessage.ShowMessageSuccess("Ẩn phương tiện thành công", 5000);
                        // The cached vehicle is changed in place, so code reading
                        // StaticSettings.ListVehicleOnline sees the new flag without reloading. If
                        // the vehicle is not in the cache, neither the flag nor the event is
                        // applied, but the popup still closes.
                        var vehicleHide = StaticSettings.ListVehicleOnline.FirstOrDefault(s => s.VehicleId == _vehicleIDHide);
                        if (vehicleHide != null)
                        {
                            vehicleHide.SetHiddenOnlinePage(true);
                            EventAggregator?.GetEvent<HideVehicleEvent>().Publish(new List<long>() { _vehicleIDHide });
                        }
                        // Going back happens only on success; on failure the popup stays open so
                        // the user can retry or skip.
                        await NavigationService.GoBackAsync();
                    }
                    else
                    {
                        DisplayMessage.ShowMessageError("Có lỗi xảy ra, ẩn phương tiện thất bại", 5000);
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.WriteError(ex);
            }
        }
        /// <summary>
        /// Same flow as HideVehicleOnline, but the request sets IsHiddenAll instead of
        /// IsHiddenOnline and the cached vehicle gets SetHiddenAllFeature.
        /// </summary>
        private async void HideFromAllPage()
        {
            try
            {
                if (!CheckPermision((int)EN_Permission.VehicleHide))
                {
                    DisplayMessage.ShowMessageError(Resources.MobileResource.Common_Message_NotPermission, 5000);
                    return;
                }

                using (new HUDService(""))
                {
                    //Gọi API Ẩn xe
                    var hideVehicleResult = await _vehicleHideService.SendHideVehicle(new SendVehicleHideRequest()
                    {
                        CompanyID = CurrentComanyID,
                        Note = "Ẩn xe khỏi tất cả màn hình từ danh sách xe trên App",
                        Reason = 2,
                        UpdatedByUser = UserInfo.UserId,
                        VehicleFlagRequest = new List<UpdateVehicleFlagRequest>()
                        {
                            new UpdateVehicleFlagRequest()
                            {
                                IsBGTForward = false,
                                IsHiddenAll = true,
                                IsHiddenOnline = false,
                                Pk_VehicleID = Convert.ToInt32(_vehicleIDHide),
                            }
                        }
                    });
                    if (hideVehicleResult)
                    {
                        DisplayMessage.ShowMessageSuccess("Ẩn phương tiện thành công", 5000);
                        var vehicleHide = StaticSettings.ListVehicleOnline.FirstOrDefault(s => s.VehicleId == _vehicleIDHide);
                        if (vehicleHide != null)
                        {
                            vehicleHide.SetHiddenAllFeature(true);
                            EventAggregator?.GetEvent<HideVehicleEvent>().Publish(new List<long>() { _vehicleIDHide });
                        }
                        await NavigationService.GoBackAsync();
                    }
                    else
                    {
                        DisplayMessage.ShowMessageError("Có lỗi xảy ra, ẩn phương tiện thất bại", 5000);
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.WriteError(ex);
            }
        }

        private async void Skip()
        {
            try
            {
                await NavigationService.GoBackAsync();
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex);
            }
        }
    }
}
