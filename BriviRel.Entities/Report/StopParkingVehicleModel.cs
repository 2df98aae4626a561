using System;

namespace BriviRel.Entities
{
    /// <summary>A row of the stop report: one stop, how long, the engine and air conditioner while stopped, the driver.</summary>
    public class StopParkingVehicleModel
    {
        public int OrderNumber { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>How long, "hh:mm:ss".</summary>
        public string StopParkingTime { get; set; }

        /// <summary>How long, in minutes.</summary>
        public double TotalTimeStop { get; set; }

        public double MinutesOfManchineOn { get; set; }

        public double MinutesOfAirConditioningOn { get; set; }

        /// <summary>The load's temperature, °C.</summary>
        public double? Temperature { get; set; }

        public string DriverName { get; set; }

        public string EmployeeCode { get; set; }

        public string Phone { get; set; }

        public string Address { get; set; }
    }
}
