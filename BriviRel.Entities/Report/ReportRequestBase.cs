using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>What every report asks for: the company's vehicles (none listed: all of them) over a period.</summary>
    public class ReportRequestBase
    {
        public int CompanyID { get; set; }

        public List<long> VehicleIDs { get; set; } = new List<long>();

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }
    }
}
