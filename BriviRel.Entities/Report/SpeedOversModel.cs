using System;

namespace BriviRel.Entities
{
    /// <summary>A row of the speeding report: one run faster than the vehicle's speed limit.</summary>
    public class SpeedOversModel
    {
        public int OrderNumber { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>How long it lasted, "hh:mm".</summary>
        public string SpeedOverTotalTime { get; set; }

        /// <summary>Km driven above the limit.</summary>
        public double SpeedOverDistance { get; set; }

        /// <summary>The highest speed, km/h.</summary>
        public int Vmax { get; set; }

        public string StartAddress { get; set; }

        public string EndAddress { get; set; }
    }
}
