using System;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core
{
    /// <summary>A vehicle as the map draws it: where it is, its state and its two pins.</summary>
    public class VehicleOnlineMarker
    {
        public long VehicleId { get; set; }

        public string VehiclePlate { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        public int State { get; set; }

        public int Velocity { get; set; }

        public DateTime GPSTime { get; set; }

        public DateTime VehicleTime { get; set; }

        public int IconCode { get; set; }

        public string PrivateCode { get; set; }

        public string IconImage { get; set; }

        public DoubleMarker DoubleMarker { get; set; }
    }

    /// <summary>
    /// The two pins of a vehicle, both labelled with its plate: the car (its status marker) and,
    /// just below it, the plate (PinInfowindowView). The map adds them in that order.
    /// </summary>
    public class DoubleMarker
    {
        public Pin Car { get; private set; }

        public Pin Plate { get; private set; }

        /// <summary>Makes the two pins of the vehicle at its place.</summary>
        public DoubleMarker DrawMarker(VehicleOnline vehicle)
        {
            var position = new Xamarin.Forms.GoogleMaps.Position(vehicle.Lat, vehicle.Lng);
            Car = new Pin
            {
                Label = vehicle.VehiclePlate,
                Position = position,
                Icon = BitmapDescriptorFactory.FromResource(IconCodeHelper.GetMarkerResource(vehicle)),
                Anchor = new Point(0.5, 0.5),
                Tag = vehicle.VehicleId
            };
            Plate = new Pin
            {
                Label = vehicle.VehiclePlate,
                Position = position,
                Icon = BitmapDescriptorFactory.FromView(new Views.PinInfowindowView(vehicle.PrivateCode ?? string.Empty)),
                Anchor = new Point(0.5, -0.3),
                Tag = vehicle.VehicleId
            };
            return this;
        }
    }
}
