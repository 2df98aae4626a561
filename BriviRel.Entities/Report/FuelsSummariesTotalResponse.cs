using System;

namespace BriviRel.Entities
{
    /// <summary>A row of the fuel-total report: one vehicle over the whole period.</summary>
    public class FuelsSummariesTotalResponse
    {
        public int OrderNumber { get; set; }

        public long VehicleId { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>Litres burnt, km by GPS, minutes with the engine on and, of them, stopped.</summary>
        public double SumLiterConsumable { get; set; }

        public double SumTotalKmGps { get; set; }

        public double SumMinuteOfMachineOn { get; set; }

        public double SumMinuteOfMachineOnStop { get; set; }

        /// <summary>Litres the norm allows for the km run, and litres burnt per 100 km.</summary>
        public double SumNormsOfGasonline { get; set; }

        public double SumRealNormsOfGasonline { get; set; }
    }
}
