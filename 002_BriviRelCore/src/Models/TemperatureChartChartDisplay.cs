using System;
using Xamarin.Forms;

namespace BriviRel.Core
{
    /// <summary>A point of one sensor's series on the temperature chart, as the trackball shows it.</summary>
    public class TemperatureChartChartDisplay
    {
        /// <summary>The sensor, from 1.</summary>
        public int Id { get; set; }

        public string Title { get; set; }

        public DateTime Time { get; set; }

        public float? Temperature { get; set; }

        public double VelocityGPS { get; set; }

        public double Km { get; set; }

        public string MachineStatus { get; set; }

        public Color Color { get; set; }
    }
}
