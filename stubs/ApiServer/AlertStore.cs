// Stand-in of the fleet server: the alerts of the store (FleetStore), their types, the users'
// rules for receiving them, and named places.
using System;
using System.Collections.Generic;

namespace ApiServer
{
    public class AlertType
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string IconMobile { get; set; }

        /// <summary>The companies whose vehicles raise it.</summary>
        public List<int> CompanyIds { get; set; } = new List<int>();
    }

    public class Alert
    {
        public long Id { get; set; }

        /// <summary>The key a push message names the alert by.</summary>
        public string Key { get; set; }

        public int CompanyId { get; set; }

        public long VehicleId { get; set; }

        public string VehiclePlate { get; set; }

        public int AlertTypeId { get; set; }

        public string Content { get; set; }

        /// <summary>How long before the server started the alert was raised; sets StartTime at start.</summary>
        public int MinutesAgo { get; set; }

        public DateTime StartTime { get; set; }

        public double? Lat { get; set; }

        public double? Lng { get; set; }

        public List<string> ImageUrls { get; set; }

        public bool IsRead { get; set; }

        public bool IsProcessed { get; set; }

        public string ProcessContent { get; set; }

        public Guid? ProcessedBy { get; set; }

        public DateTime? ProcessedTime { get; set; }

        /// <summary>What an AI camera counted; null for other alerts.</summary>
        public AlertMask Mask { get; set; }
    }

    public class AlertMask
    {
        public string ImageUrl { get; set; }

        public bool UseMask { get; set; }

        public int CountUserNotMask { get; set; }

        public int CountUserUseMask { get; set; }

        public bool UseDistance { get; set; }

        public int DistanceViolationCount { get; set; }

        public int CountUserPassDistance { get; set; }

        public bool UsePersion { get; set; }

        public int CountNotValidPersion { get; set; }

        public int PersonCount { get; set; }

        public int Seat { get; set; }
    }

    /// <summary>A user's rule: the alert types and vehicles (ids, comma-separated) and the hours ("07,08") it receives alerts in.</summary>
    public class AlertUserConfig
    {
        public int Id { get; set; }

        public Guid UserId { get; set; }

        public int CompanyId { get; set; }

        public string AlertTypeIds { get; set; }

        public string VehicleIds { get; set; }

        public string ReceiveTimes { get; set; }
    }

    public class Place
    {
        public double Lat { get; set; }

        public double Lng { get; set; }

        public string Address { get; set; }
    }
}
