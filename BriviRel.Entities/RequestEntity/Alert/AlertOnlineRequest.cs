using System;
using System.Collections.Generic;

namespace BriviRel.Entities.RequestEntity.Alert
{
    /// <summary>A page of the company's alerts between two times; 0 for the vehicle or the type means all.</summary>
    public class AlertOnlineRequest
    {
        public int CompanyID { get; set; }

        public int XNCode { get; set; }

        public Guid UserID { get; set; }

        public long VehicleID { get; set; }

        public int AlertTypeID { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }
    }

    /// <summary>Marks alerts read: the ones listed, or with IsReadAll all of the company's.</summary>
    public class AlertReadRequest
    {
        public int CompanyID { get; set; }

        public Guid UserID { get; set; }

        public List<long> AlertIDs { get; set; } = new List<long>();

        public bool IsReadAll { get; set; }
    }

    /// <summary>How an alert was handled.</summary>
    public class AlertHandleRequest
    {
        public long PK_AlertDetailID { get; set; }

        public int CompanyID { get; set; }

        public Guid UserID { get; set; }

        public string ProcessContent { get; set; }
    }
}
