using System;

namespace BriviRel.Entities
{
    /// <summary>A vehicle as the pickers hand it on: who it is, its marker and its last report.</summary>
    public class Vehicle
    {
        public long VehicleId { get; set; }

        public string VehiclePlate { get; set; }

        public string PrivateCode { get; set; }

        /// <summary>Comma-separated ids of the vehicle groups the vehicle belongs to.</summary>
        public string GroupIDs { get; set; }

        public string Imei { get; set; }

        public string IconImage { get; set; }

        public DateTime VehicleTime { get; set; }

        public int Velocity { get; set; }

        public int SortOrder { get; set; }

        public int IconCode { get; set; }

        public bool IsEnableAcc { get; set; }

        public bool IsDuplicateIMEI { get; set; }
    }
}
