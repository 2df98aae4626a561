using System;
using System.Collections.Generic;

namespace BriviRel.Entities.ResponeEntity
{
    /// <summary>A point of the temperature chart: the temperature of each sensor, the speed, the km and the engine at a time.</summary>
    public class TemperatureChartReportResponse
    {
        public DateTime Time { get; set; }

        /// <summary>One value per sensor; none where the sensor sent nothing.</summary>
        public List<double?> Temperatures { get; set; }

        public double VelocityGPS { get; set; }

        public double Km { get; set; }

        /// <summary>Whether the engine runs.</summary>
        public bool MachineStatus { get; set; }
    }
}
