using System;

namespace BriviRel.Entities
{
    /// <summary>A row of the fuel-summary report: one vehicle on one day, its litres from the first position to the last.</summary>
    public class FuelsSummariesModel
    {
        public int OrderNumber { get; set; }

        public long VehicleId { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>Litres in the tank at the start and at the end.</summary>
        public double FirstLits { get; set; }

        public double LastLits { get; set; }

        /// <summary>Litres poured in, and how many times; litres drained, and how many times.</summary>
        public double PourTotal { get; set; }

        public int PourCount { get; set; }

        public double SuckTotal { get; set; }

        public int SuckCount { get; set; }

        /// <summary>Litres burnt: first + poured - drained - last.</summary>
        public double LiterConsumable { get; set; }

        public double TotalKmGps { get; set; }

        public double MinuteOfMachineOn { get; set; }

        /// <summary>Litres the norm allows for the km run, and litres burnt per 100 km.</summary>
        public double NormsOfGasonline { get; set; }

        public double RealNormsOfGasonline { get; set; }
    }
}
