using System;

namespace BriviRel.Entities
{
    /// <summary>A row of the pour-fuel report: litres poured into or drained from a vehicle's tank at once.</summary>
    public class PourFuelModel
    {
        public int OrderNumber { get; set; }

        public long VehicleId { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        public DateTime StartTime { get; set; }

        /// <summary>Litres poured or drained.</summary>
        public double ChangingFuel { get; set; }

        /// <summary>Poured or drained, in words.</summary>
        public string FuelStatus { get; set; }

        public string CurrentAddress { get; set; }
    }
}
