using System;

namespace BriviRel.Entities.RequestEntity.Alert
{
    /// <summary>The count of the driver's unread alerts.</summary>
    public class AlertCountDriverRequest
    {
        public Guid UserID { get; set; }

        public int CompanyID { get; set; }

        public int DriverID { get; set; }
    }
}
