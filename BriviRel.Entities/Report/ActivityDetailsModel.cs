using System;

namespace BriviRel.Entities
{
    /// <summary>A row of the activity-details report: one trip, from leaving a stop to the next stop.</summary>
    public class ActivityDetailsModel
    {
        public int OrderNumber { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        /// <summary>The vehicle type.</summary>
        public string NameType { get; set; }

        public DateTime Date { get; set; }

        public TimeSpan StartTimes { get; set; }

        public TimeSpan EndTimes { get; set; }

        /// <summary>Litres in the tank at the start and at the end, and used between.</summary>
        public double StartFuel { get; set; }

        public double EndFuel { get; set; }

        public double LittersOfGas { get; set; }

        public TimeSpan TotalTimes { get; set; }

        /// <summary>Km by GPS.</summary>
        public double TotalKm { get; set; }

        /// <summary>Km by the odometer.</summary>
        public double KmOfMechanical { get; set; }

        /// <summary>The vehicle's fuel norm (l/100 km), and the litres the norm allows for the trip.</summary>
        public double ConstantNorms { get; set; }

        public double Norms { get; set; }

        public string StartAddress { get; set; }

        public string EndAddress { get; set; }

        /// <summary>Marks a trip whose data the server filled in over a loss of signal.</summary>
        public string DataTypeStr { get; set; }
    }
}
