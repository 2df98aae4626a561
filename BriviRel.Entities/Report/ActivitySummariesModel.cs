namespace BriviRel.Entities
{
    /// <summary>A row of the activity-summary report: one vehicle on one day.</summary>
    public class ActivitySummariesModel
    {
        public int OrderNumber { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        /// <summary>The vehicle type.</summary>
        public string NameType { get; set; }

        /// <summary>The day (dd/MM/yyyy), the first and last times the vehicle was seen (HH:mm).</summary>
        public string JoinFK_Date { get; set; }

        public string JoinStartTimes { get; set; }

        public string JoinEndTimes { get; set; }

        /// <summary>Time moving and time stopped (hh:mm).</summary>
        public string JoinActivityTimes { get; set; }

        public string JoinTotalTimeStops { get; set; }

        public double TotalKmGps { get; set; }

        public double KmOfMechanical { get; set; }

        public int StopCount { get; set; }

        public double MinutesOfAirConditioningOn { get; set; }

        /// <summary>The highest speed, and the average speed while moving (km/h).</summary>
        public int Vmax { get; set; }

        public double Varg { get; set; }
    }
}
