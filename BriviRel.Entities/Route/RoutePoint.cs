using System;

namespace BriviRel.Entities
{
    /// <summary>A position a vehicle reported on its way.</summary>
    public class RoutePoint
    {
        public DateTime Time { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        /// <summary>Speed in km/h.</summary>
        public int Velocity { get; set; }
    }
}
