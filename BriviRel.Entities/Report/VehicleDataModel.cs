using System;

namespace BriviRel.Entities
{
    /// <summary>A row of the station report: one stay of a vehicle at a station of the company.</summary>
    public class VehicleDataModel
    {
        public int OrderNumber { get; set; }

        public int RowNumber { get; set; }

        public long VehicleId { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        /// <summary>The station.</summary>
        public string Name { get; set; }

        public DateTime TimeInStation { get; set; }

        public DateTime TimeOutStation { get; set; }

        /// <summary>How long it stayed, "hh:mm".</summary>
        public string PeriodInOutStation { get; set; }

        public bool IsVideoCam { get; set; }
    }
}
