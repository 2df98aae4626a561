using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>
    /// A rule of the user for receiving alerts: which alert types, for which vehicles, at which
    /// hours. The id lists are comma-separated; hours are two-digit ("00".."23").
    /// </summary>
    public class AlertUserConfigurationsRespone
    {
        public int Id { get; set; }

        public Guid FK_UserID { get; set; }

        public string AlertTypeIDs { get; set; }

        public string AlertTypeNames { get; set; }

        public string VehicleIDs { get; set; }

        /// <summary>The vehicles' private codes, comma-separated.</summary>
        public string PrivateCodeIds { get; set; }

        public string ReceiveTimes { get; set; }

        /// <summary>The hours as the list shows them, e.g. "01H-03H"; filled by the app.</summary>
        public List<string> ListReceiveTimes { get; set; }
    }

    /// <summary>One hour of the day (0-23) that a rule may receive alerts in.</summary>
    public class AlertTimeConfigRespone
    {
        public int TimeId { get; set; }

        public string TimeName { get; set; }

        public string TimeNameBox { get; set; }

        public bool IsSelected { get; set; }
    }

    /// <summary>The server's answer to saving a rule: Message is "CREATED" or "UPDATED".</summary>
    public class AlertUserConfigResult
    {
        public bool IsSuccess { get; set; }

        public string Message { get; set; }
    }
}
