// Stand-in for Xamarin.Forms.GoogleMaps (Position, Distance, MapSpan, Bounds; not served by any
// registry here): the map's geographic values, computed in plain degrees and metres.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms.GoogleMaps
{
    public struct Position : IEquatable<Position>
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90d), 90d);
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public bool Equals(Position other)
        {
            return Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);
        }

        public override bool Equals(object obj)
        {
            return obj is Position other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Latitude, Longitude);
        }

        public static bool operator ==(Position left, Position right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Position left, Position right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            return $"{Latitude}, {Longitude}";
        }
    }

    /// <summary>
    /// Only metres and kilometres are provided. The library's Distance also converts to and from
    /// miles (Miles, FromMiles), which this stub lacks.
    /// </summary>
    public struct Distance
    {
        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public double Kilometers
        {
            get { return Meters / 1000d; }
        }

        public static Distance FromMeters(double meters)
        {
            return new Distance(meters);
        }

        public static Distance FromKilometers(double kilometers)
        {
            return new Distance(kilometers * 1000d);
        }
    }

    public sealed class MapSpan
    {
        private const double MetersPerDegreeLatitude = 111320d;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Abs(latitudeDegrees), 90d);
            LongitudeDegrees = Math.Min(Math.Abs(longitudeDegrees), 180d);
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2d * radius.Meters / MetersPerDegreeLatitude;
            var metersPerDegreeLongitude = MetersPerDegreeLatitude * Math.Cos(center.Latitude * Math.PI / 180d);
            var longitudeDegrees = metersPerDegreeLongitude <= 0d ? 360d : 2d * radius.Meters / metersPerDegreeLongitude;
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }
    }

    public sealed class Bounds
    {
        public Bounds(Position southWest, Position northEast)
        {
            SouthWest = southWest;
            NorthEast = northEast;
        }

        public Position SouthWest { get; }

        public Position NorthEast { get; }

        public Position Center
        {
            get
            {
                return new Position((SouthWest.Latitude + NorthEast.Latitude) / 2d,
                    (SouthWest.Longitude + NorthEast.Longitude) / 2d);
            }
        }

        public static Bounds FromPositions(IEnumerable<Position> positions)
        {
            var list = positions.ToList();
            if (list.Count == 0)
            {
                throw new ArgumentException("At least one position is needed.", nameof(positions));
            }
            return new Bounds(
                new Position(list.Min(p => p.Latitude), list.Min(p => p.Longitude)),
                new Position(list.Max(p => p.Latitude), list.Max(p => p.Longitude)));
        }
    }
}
