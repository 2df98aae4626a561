using System;

namespace BriviRel.Entities
{
    /// <summary>A row of the engine report: one run with the engine on.</summary>
    public class MachineVehicleResponse
    {
        public int OrderNumber { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>"HH:mm dd/MM/yyyy - HH:mm dd/MM/yyyy".</summary>
        public string ShowDateDetailSTR { get; set; }

        /// <summary>How long the engine ran, "hh:mm".</summary>
        public string NumberMinutesTurn { get; set; }

        /// <summary>Litres used.</summary>
        public double FuelConsumed { get; set; }

        public string StartAddress { get; set; }

        public string EndAddress { get; set; }
    }
}
