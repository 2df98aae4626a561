using System;

namespace BriviRel.Entities
{
    /// <summary>What an AI camera counted in a vehicle for an alert: people, masks and distancing.</summary>
    public class AlertMaskModel
    {
        public string VehiclePlate { get; set; }

        public DateTime TimeStart { get; set; }

        public string CurrentAddress { get; set; }

        public string ImageUrl { get; set; }

        /// <summary>The camera counts masks.</summary>
        public bool UseMask { get; set; }

        public int CountUserNotMask { get; set; }

        public int CountUserUseMask { get; set; }

        /// <summary>The camera checks distancing.</summary>
        public bool UseDistance { get; set; }

        public int DistanceViolationCount { get; set; }

        public int CountUserPassDistance { get; set; }

        /// <summary>The camera counts passengers against the seats.</summary>
        public bool UsePersion { get; set; }

        public int CountNotValidPersion { get; set; }

        public int PersonCount { get; set; }

        public int Seat { get; set; }
    }
}
