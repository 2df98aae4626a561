using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core.Helpers
{
    /// <summary>Sums of positions on the map.</summary>
    public static class GeoHelper
    {
        /// <summary>Degrees of latitude or longitude under which two points count as one place (about 10 m).</summary>
        private const double SamePlaceDegrees = 0.0001;

        /// <summary>The smallest bounds holding every position.</summary>
        public static Bounds FromPositions(this IEnumerable<Position> positions)
        {
            var list = positions.ToList();
            return new Bounds(new Position(list.Min(x => x.Latitude), list.Min(x => x.Longitude)), new Position(list.Max(x => x.Latitude), list.Max(x => x.Longitude)));
        }

        /// <summary>Whether the two points are the same place, so that the first one's address still holds.</summary>
        public static bool IsBetweenLatlng(double lat1, double lng1, double lat2, double lng2)
        {
            return Math.Abs(lat1 - lat2) < SamePlaceDegrees && Math.Abs(lng1 - lng2) < SamePlaceDegrees;
        }

        /// <summary>Writes each address, in order, into the named property of the item at the same place; returns the items.</summary>
        public static List<T> UpdateAddress<T>(List<T> items, List<string> addresses, string propertyName)
        {
            var property = typeof(T).GetProperty(propertyName);
            for (var i = 0; i < items.Count && i < addresses.Count; i++)
            {
                property.SetValue(items[i], addresses[i]);
            }
            return items;
        }
    }
}
