using System;

namespace BriviRel.Entities.ResponeEntity
{
    /// <summary>A row of the temperature table: a vehicle's load at one temperature, from a time and place to another.</summary>
    public class TemperatureVehicleResponse
    {
        public int OrderNumber { get; set; }

        public long FK_VehicleID { get; set; }

        public string VehiclePlate { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>The start and end, as the row's detail shows them.</summary>
        public string ShowDateDetailSTR { get; set; }

        public double Kilometer { get; set; }

        public double? Temperature { get; set; }

        public int NumberOfSensors { get; set; }

        public string NumberOfSensorsSTR { get; set; }

        public string StartAddress { get; set; }

        public string EndAddress { get; set; }
    }
}
