using System;

namespace BriviRel.Entities.RequestEntity
{
    /// <summary>The temperature chart's request: one vehicle (by plate) on one day.</summary>
    public class TemperatureChartRequest
    {
        public int CompanyID { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public Guid UserID { get; set; }

        public string VehiclePlate { get; set; }

        public int XnCode { get; set; }
    }
}
