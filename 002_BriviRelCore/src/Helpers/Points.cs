/*
 * A serializable holder of one longitude/latitude pair, used as a polygon vertex or test point;
 * the two-argument constructor takes longitude first.
 */
using System;

namespace BriviRel.Core.Helpers
{
    [Serializable()]
    public class Points : IShape
    {
        public Points(double longitude, double latitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public Points()
        {

        }
        public double Longitude { get; set; }

        public double Latitude { get; set; }
    }
}
