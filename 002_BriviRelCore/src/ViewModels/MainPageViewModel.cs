/*
 * Loads, in a fixed order inside one SafeExecute, the vehicles online, then the company
 * configuration, then the hub join, and then the reload event to the tabs. The vehicle list and
 * the camera packages are kept in StaticSettings as static state, so the event is published only
 * after both loads have run. The vehicle request is built from the signed-in user, and a company
 * picked earlier in Settings.CurrentCompany overrides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BriviRel.Core.Extensions;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The shell after sign-in: loads the vehicles online and the company's configuration as a
    /// company switch does (CompanyLookUpKeywordViewModel), with their cameras' packages, follows the company's vehicles on the
    /// hub, then tells the tabs through OnReloadVehicleOnline.
    /// </summary>
    public class MainPageViewModel : ViewModelBase
    {
        private readonly IVehicleOnlineService vehicleOnlineService;
        private readonly IVehicleOnlineHubService vehicleOnlineHubService;
        private readonly IStreamCameraService streamCameraService;

        public MainPageViewModel(INavigationService navigationService, IVehicleOnlineService vehicleOnlineService, IVehicleOnlineHubService vehicleOnlineHubService, IStreamCameraService streamCameraService)
            : base(navigationService)
        {
            this.vehicleOnlineService = vehicleOnlineService;
            this.vehicleOnlineHubService = vehicleOnlineHubService;
            this.streamCameraService = streamCameraService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            SafeExecute(async () =>
            {
                // GetListVehicleOnline catches and logs its own errors, so a failed vehicle load
                // still lets the configuration, the hub join and the event go ahead. A throw from
                // either of the next two awaits skips the steps after it.
                await GetListVehicleOnline();
                await UpdateCompanyConfiguration();
                await vehicleOnlineHubService.JoinCompany(CurrentComanyID);
                // Published last, so subscribers find the vehicle list and the configuration
                // already set.
                EventAggregator.GetEvent<OnReloadVehicleOnline>().Publish(false);
            });
        }

        private async Task UpdateCompanyConfiguration()
        {
            // Replaces whatever configuration UserInfo held before; a null answer from the service
            // replaces it with null.
            UserInfo.CompanyConfigurations = await vehicleOnlineService.UpdateCompanyConfiguration(CurrentComanyID);
        }

        private async Task GetListVehicleOnline()
        {
            try
            {
                // The defaults come from the signed-in user, and AppID stays the app's type even
                // when the company is switched.
                var request = new VehicleOnlineRequest
                {
                    UserID = UserInfo.UserId,
                    CompanyID = UserInfo.CompanyId,
                    XnCode = UserInfo.XNCode,
                    UserType = UserInfo.UserType,
                    CompanyType = UserInfo.CompanyType,
                    AppID = (int)App.AppType
                };
                // A company chosen earlier (FK_CompanyID above zero) replaces every identity field
                // except AppID, so the list holds that company's vehicles as seen by that
                // company's user.
                if (Settings.CurrentCompany != null && Settings.CurrentCompany.FK_CompanyID > 0)
                {
                    request.UserID = Settings.CurrentCompany.UserId;
                    request.CompanyID = Settings.CurrentCompany.FK_CompanyID;
                    request.XnCode = Settings.CurrentCompany.XNCode;
                    request.UserType = Settings.CurrentCompany.UserType;
                    request.CompanyType = Settings.CurrentCompany.CompanyType;
                }

                // A null answer becomes an empty list, so the loop and the camera filter run on
                // zero items and the static list is set to empty instead of keeping the old
                // vehicles.
                var listVehicleGPS = await vehicleOnlineService.GetListVehicleOnline(request) ?? new List<VehicleOnline>();
                listVehicleGPS.ForEach(x =>
                {
                    x.IconImage = IconCodeHelper.GetMarkerResource(x);
                    x.StatusEngineer = x.EngineState();
                    // Either check returning true gives NoConnect, so a vehicle sorts as Normal
                    // only when neither its GPS nor its GSM counts as lost.
                    x.SortOrder = !x.GPSTime.IsLostGPS(x.VehicleTime) && !x.VehicleTime.IsLostGSM() ? (int)DeviceStatus.Normal : (int)DeviceStatus.NoConnect;
                });
                // Stored before the camera request, so a failure in that request keeps the vehicle
                // list.
                StaticSettings.ListVehicleOnline = listVehicleGPS;

                // The camera packages are asked only for the vehicles with a camera, and only by a user allowed to see cameras.
                var withCamera = listVehicleGPS.Where(v => v.IsVideoCam).ToList();
                // Either of the two camera permissions is enough. With no camera vehicles, the
                // request is not made at all.
                if (withCamera.Count > 0 && (CheckPermision((int)PermissionKeyNew.CAMERA_UPDATE_CONFIG) || CheckPermision((int)PermissionKeyNew.CAMERA_VIEW)))
                {
                    var packages = await streamCameraService.GetPackageByXnPlate(new PackageBACameraRequest
                    {
                        LstPlate = withCamera.Select(v => v.VehiclePlate).ToList(),
                        XNCode = CurrentXNCode,
                        SystemType = (int)App.AppType,
                        LstVehicleID = withCamera.Select(v => v.VehicleId).ToList()
                    });
                    // A null result, null Data or an empty Data leaves both package lists as they
                    // were, because the null-conditional comparison is false when null.
                    if (packages?.Data?.Count > 0)
                    {
                        // The BA list keeps each plate as the server sent it. The MelleVio list
                        // below cuts a trailing "_C", so for example "51A12345_C" becomes
                        // "51A12345", and other plates pass unchanged.
                        StaticSettings.ListBACameraPackage = packages.Data.Select(package => new PackageBACameraDataCompact
                        {
                            IMEI = package.IMEI,
                            ServerServiceInfoEnt = package.ServerServiceInfoEnt,
                            VehiclePlate = package.VehiclePlate,
                            XNCode = package.XNCode
                        }).ToList();
                        // The same packages under the vehicles' own plates, as the camera pickers (MonitorVideoAddPage) join them to the vehicles.
                        StaticSettings.ListMelleVioPackage = packages.Data.Select(package => new PackageMelleVioDataCompact
                        {
                            VehiclePlate = package.VehiclePlate.EndsWith("_C") ? package.VehiclePlate.Substring(0, package.VehiclePlate.Length - 2) : package.VehiclePlate,
                            ServerServiceInfoEnt = package.ServerServiceInfoEnt
                        }).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the load or in the camera request is only logged, and the static
                // lists keep whatever values they had already been given.
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }
    }
}
