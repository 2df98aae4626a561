/*
 * Holds one vehicle and its camera package for the detail pages. Initialize takes the
 * VehicleOnline passed as "CarDetail", uses its PrivateCode as the title, and finds the camera
 * package by a plate ending form. Refresh runs through RefeshCommand. It fetches the current list
 * of online vehicles and replaces Vehicle with the entry that has the same VehicleId. The camera
 * package is looked up only in Initialize and not again on refresh.
 */
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Extensions;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// VehicleDetailPage's and VehicleDetailCameraPage's view model: the vehicle the list hands on as "CarDetail", shown by the
    /// status tab (VehicleDetailTab) and the device tab (VehicleDetailDeviceTab); the title bar's
    /// refresh reads the vehicle again from the company's vehicles online.
    /// </summary>
    public class VehicleDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only by Refresh, to read the vehicles online again.
        /// </summary>
        private readonly IVehicleOnlineService vehicleOnlineService;

        private VehicleOnline vehicle;
        public VehicleOnline Vehicle
        {
            get => vehicle;
            set => SetProperty(ref vehicle, value);
        }

        private PackageBACameraDataCompact cameraPackage;
        /// <summary>The camera package of the vehicle (its plate ending "_C"), shown by VehicleDetailCameraPage's camera tab (JalraVanDetailTab).</summary>
        public PackageBACameraDataCompact CameraPackage
        {
            get => cameraPackage;
            set => SetProperty(ref cameraPackage, value);
        }

        public ICommand RefeshCommand { get; }

        public VehicleDetailViewModel(INavigationService navigationService, IVehicleOnlineService vehicleOnlineService) : base(navigationService)
        {
            this.vehicleOnlineService = vehicleOnlineService;
            RefeshCommand = new DelegateCommand(() => SafeExecute(Refresh));
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.TryGetValue("CarDetail", out VehicleOnline car))
            {
                Vehicle = car;
                Title = car.PrivateCode;
                // A plate that already contains "_C" anywhere is used as it is; otherwise "_C" is
                // appended, so "51A123" looks up "51A123_C".
                var plate = car.VehiclePlate.Contains("_C") ? car.VehiclePlate : car.VehiclePlate + "_C";
                // This is null when the package list is not loaded or when no package has exactly
                // that plate.
                CameraPackage = StaticSettings.ListBACameraPackage?.FirstOrDefault(x => x.VehiclePlate == plate);
            }
        }

        private async System.Threading.Tasks.Task Refresh()
        {
            // Before Initialize has set a vehicle, there is no VehicleId to match.
            if (Vehicle == null) return;
            // The current company is used only when its FK_CompanyID is above zero. Otherwise the
            // user id, user type and company type come from UserInfo.
            var company = Settings.CurrentCompany?.FK_CompanyID > 0 ? Settings.CurrentCompany : null;
            var list = await vehicleOnlineService.GetListVehicleOnline(new VehicleOnlineRequest
            {
                UserID = company?.UserId ?? UserInfo.UserId,
                CompanyID = CurrentComanyID,
                XnCode = CurrentXNCode,
                UserType = company?.UserType ?? UserInfo.UserType,
                CompanyType = company?.CompanyType ?? UserInfo.CompanyType,
                AppID = (int)App.AppType
            });
            // If the list is null or no longer contains the vehicle, Vehicle keeps its old value.
            var fresh = list?.FirstOrDefault(x => x.VehicleId == Vehicle.VehicleId);
            if (fresh != null)
            {
                // StatusEngineer is recomputed from the fresh data. A missing CurrentAddress keeps
                // the previous one, so the address does not go blank after a refresh.
                fresh.StatusEngineer = fresh.EngineState();
                fresh.CurrentAddress = fresh.CurrentAddress ?? Vehicle.CurrentAddress;
                // Assigning a new object raises the change notice, so both tabs rebind to the
                // fresh data.
                Vehicle = fresh;
            }
        }
    }
}
