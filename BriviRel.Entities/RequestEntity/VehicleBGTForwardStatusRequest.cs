using System.Collections.Generic;

namespace BriviRel.Entities.RequestEntity
{
    /// <summary>Asks whether the vehicles' data is forwarded to the transport authority (TCĐB).</summary>
    public class VehicleBGTForwardStatusRequest
    {
        public List<long> VehicleIDs { get; set; } = new List<long>();
    }
}
