using System;

namespace BriviRel.Entities.RequestEntity.Alert
{
    /// <summary>A rule for receiving alerts, to save: Id 0 adds it, another Id changes that rule.</summary>
    public class AlertUserConfigurationsRequest
    {
        public int Id { get; set; }

        public int FK_CompanyID { get; set; }

        public Guid FK_UserID { get; set; }

        public string AlertTypeIDs { get; set; }

        public string VehicleIDs { get; set; }

        public string ReceiveTimes { get; set; }
    }

    public class DeleteAlertUserConfigurationRequest
    {
        public int FK_CompanyID { get; set; }

        public Guid FK_UserID { get; set; }

        public int PK_AlertUserConfigID { get; set; }
    }
}
