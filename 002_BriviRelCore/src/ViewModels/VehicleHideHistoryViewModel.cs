/*
 * Shows the hide history of one vehicle, newest first, with display names for each record's reason
 * and hidden flags. Initialize starts the load only when a VehicleID is passed. The service
 * response is mapped into VehicleHistoryModel items, which replace the bound collection.
 */
using BriviRel.Core.Extensions;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Prism.Navigation;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BriviRel.Core.ViewModels
{
    public class VehicleHideHistoryViewModel : ViewModelBase
    {
        private readonly IVehicleHideService _vehicleHideService;
        private readonly IMapper _mapper;

        private ObservableCollection<VehicleHistoryModel> listVehicleHideHistory = new ObservableCollection<VehicleHistoryModel>();

        public VehicleHideHistoryViewModel(
            INavigationService navigationService,
            IVehicleHideService vehicleHideService,
            IMapper mapper) : base(navigationService)
        {
            _vehicleHideService = vehicleHideService;
            _mapper = mapper;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Without a VehicleID nothing is loaded and the list stays empty.
            if (parameters.TryGetValue("VehicleID", out long vehicleID))
            {
                GetDataHistoryHide(vehicleID);
            }
        }

        public ObservableCollection<VehicleHistoryModel> ListVehicleHideHistory
        {
            get { return listVehicleHideHistory; }
            set { SetProperty(ref listVehicleHideHistory, value); }
        }


        /// <summary>
        /// Because this is async void, errors cannot reach the caller; they are logged and the list
        /// keeps its previous contents. The long id is narrowed to int for the request.
        /// </summary>
        private async void GetDataHistoryHide(long vehicleID)
        {
            try
            {
                var res = await _vehicleHideService.GetListVehicleHideHistory(new VehiceHideHistoryRequest()
                {
                    VehicleIDs = new List<int>() { Convert.ToInt32(vehicleID) }
                });
                if (res != null && res.Any())
                {
                    // Mapped with removeTimeZone set to false, then sorted by CreatedDate in
                    // descending order. A null or empty response leaves the collection unchanged.
                    ListVehicleHideHistory = _mapper.MapListProperties<VehicleHistoryModel>(res, removeTimeZone: false).OrderByDescending(s => s.CreatedDate).ToObservableCollection();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex);
            }
        }
    }

    public class VehicleHistoryModel : VehicleHideHistoryResponse
    {
        public string ReasonName
        {
            get 
            {
                try
                {
                    // A Reason of 0 shows Hide_Other's description, and so does any value whose
                    // description lookup throws.
                    if (Reason == 0)
                    {
                        return VehiceHideReasonEnum.Hide_Other.ToDescription();
                    }    
                    return ((VehiceHideReasonEnum)Reason).ToDescription();
                }
                catch (Exception)
                {
                    return VehiceHideReasonEnum.Hide_Other.ToDescription();
                }
            }
        }

        public string HideTypeName
        {
            get 
            {
                return Flag.GetHiddenFlagsName();
            }
        }
    }
}
