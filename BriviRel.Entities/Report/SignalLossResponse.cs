using System;

namespace BriviRel.Entities
{
    /// <summary>A row of the signal-loss report: a time the device sent nothing.</summary>
    public class SignalLossResponse
    {
        public int OrderNumber { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        /// <summary>The last position before the gap and the first after it.</summary>
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public TimeSpan TotalTimes { get; set; }

        public string StartAddress { get; set; }

        public string EndAddress { get; set; }

        /// <summary>Running or stopped when the signal was lost.</summary>
        public string Status { get; set; }
    }
}
