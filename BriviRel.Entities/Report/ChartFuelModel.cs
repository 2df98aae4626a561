using System;

namespace BriviRel.Entities
{
    /// <summary>A point of the fuel chart: the litres in the tank and the speed at a time.</summary>
    public class ChartFuelModel
    {
        public DateTime Time { get; set; }

        public double NumberOfLiters { get; set; }

        public int Velocity { get; set; }
    }
}
