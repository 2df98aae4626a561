using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>Hides (or shows again) vehicles: the flags of each, with the reason and note.</summary>
    public class SendVehicleHideRequest
    {
        public int CompanyID { get; set; }

        public string Note { get; set; }

        /// <summary>The reason's id (VehiceHideReasonEnum, or one of the server's reasons).</summary>
        public int Reason { get; set; }

        public Guid UpdatedByUser { get; set; }

        public List<UpdateVehicleFlagRequest> VehicleFlagRequest { get; set; } = new List<UpdateVehicleFlagRequest>();
    }

    /// <summary>The new hide flags of one vehicle, and whether its data is still forwarded (TCĐB).</summary>
    public class UpdateVehicleFlagRequest
    {
        public int Pk_VehicleID { get; set; }

        public bool IsHiddenOnline { get; set; }

        public bool IsHiddenAll { get; set; }

        public bool IsBGTForward { get; set; }
    }

    /// <summary>A reason to hide a vehicle, as the server lists them.</summary>
    public class VehicleHideErrorTypeResponse
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>Asks for the hide history of vehicles.</summary>
    public class VehiceHideHistoryRequest
    {
        public List<int> VehicleIDs { get; set; } = new List<int>();
    }

    /// <summary>One change of a vehicle's hide flags: when, by whom, the flags it set and why.</summary>
    public class VehicleHideHistoryResponse
    {
        public long VehicleID { get; set; }

        public DateTime CreatedDate { get; set; }

        public string UserName { get; set; }

        /// <summary>The vehicle's flags after the change.</summary>
        public int Flag { get; set; }

        public int Reason { get; set; }

        public string ErrorName { get; set; }

        public string Note { get; set; }
    }

    /// <summary>Whether a vehicle's data is forwarded to the transport authority (TCĐB).</summary>
    public class VehicleBGTForwardStatusResponse
    {
        public long VehicleID { get; set; }

        public bool IsBGTForward { get; set; }
    }
}
