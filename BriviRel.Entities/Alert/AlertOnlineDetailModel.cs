using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>An alert raised for a vehicle: a row of the alert list and the alert opened in detail.</summary>
    public class AlertOnlineDetailModel
    {
        public long PK_AlertDetailID { get; set; }

        public long FK_VehicleID { get; set; }

        public string VehiclePlate { get; set; }

        public int FK_AlertTypeID { get; set; }

        public string AlertName { get; set; }

        public string IconMobile { get; set; }

        public DateTime StartTime { get; set; }

        public string Content { get; set; }

        public List<string> ImageUrls { get; set; }

        public double? StartLatitude { get; set; }

        public double? StartLongitude { get; set; }

        public bool IsRead { get; set; }

        /// <summary>Someone has written how the alert was handled.</summary>
        public bool IsProcessed { get; set; }

        public string ProcessContent { get; set; }

        /// <summary>An AI camera's count of people, masks and distancing, shown by AlertMaskDetailPage.</summary>
        public bool IsMaskAlert { get; set; }
    }
}
