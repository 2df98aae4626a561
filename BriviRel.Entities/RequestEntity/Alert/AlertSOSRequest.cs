using System;

namespace BriviRel.Entities.RequestEntity.Alert
{
    /// <summary>An SOS signal of a vehicle, at its last known point.</summary>
    public class AlertSOSRequest
    {
        public int CompanyID { get; set; }

        public Guid UserID { get; set; }

        public int XnCode { get; set; }

        public int VehicleID { get; set; }

        public string VehiclePlate { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }
    }
}
