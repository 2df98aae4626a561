/*
 * Tests whether a longitude/latitude point lies inside the polygon held in Vertices, using two
 * methods that treat longitude as the vertical axis. The first is an even-odd ray crossing count
 * and the second a signed winding number, which uses isLeft for its side test. Both read Vertices
 * as a closed ring that joins the last vertex back to the first. FindRectangleBoundPolygon stands
 * apart: it ignores Vertices and reduces a given list to bounding corners.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviRel.Core.Helpers
{
    public class PolygonHelper : IShape
    {
        public List<Points> Vertices { get; set; }

        public PolygonHelper(List<Points> vertices)
        {
            this.Vertices = vertices;
        }

        public bool IsInPolygonBruteForce(Points point)
        {
            // j trails i by one vertex and starts at the last, so the first edge checked is the
            // closing edge; an empty list skips the loop and returns false.
            int j = Vertices.Count - 1;
            bool result = false;

            for (int i = 0; i < Vertices.Count; i++)
            {
                // Only edges whose longitude range straddles the point's, closed on one end only,
                // are counted, which also guarantees the two longitudes differ so the division
                // below is never by zero.
                if (Vertices[i].Longitude < point.Longitude && Vertices[j].Longitude >= point.Longitude
                || Vertices[j].Longitude < point.Longitude && Vertices[i].Longitude >= point.Longitude)
                {
                    // Interpolates the edge's latitude at the point's longitude and toggles when
                    // that crossing lies below the point; e.g. point (lat 1, long 1) in a square
                    // spanning 0..2 on both axes crosses edges at lat 0 and lat 2, only lat 0 is
                    // below, so one toggle gives inside.
                    if (Vertices[i].Latitude + (point.Longitude - Vertices[i].Longitude) / (Vertices[j].Longitude - Vertices[i].Longitude) * (Vertices[j].Latitude - Vertices[i].Latitude)
                    < point.Latitude)
                    {
                        result = !result;
                    }
                }

                j = i;
            }
            return result;

        }



        public bool IsInPolygonWindingPoint(Points point)
        {
            // Upward crossings with the point on the left add one and downward crossings with it
            // on the right subtract one; a nonzero total means inside, so regions a
            // self-overlapping polygon wraps twice still count as inside.
            int windingNum = 0;
            for (int i = 0; i < Vertices.Count; i++)
            {
                // The modulo wraps the final edge back to vertex 0.
                var next = Vertices[(i + 1) % Vertices.Count];
                if (Vertices[i].Longitude <= point.Longitude)
                {
                    if (next.Longitude > point.Longitude)
                        if (isLeft(Vertices[i], next, point) > 0)
                            windingNum++;
                }

                else
                {
                    if (next.Longitude <= point.Longitude)
                        if (isLeft(Vertices[i], next, point) < 0)
                            windingNum--;
                }
            }

            return windingNum != 0;
        }

        /// <summary>
        /// Returns the sign of the cross product with latitude as x and longitude as y: positive
        /// when testPoint is left of the directed line from linePoint1 to linePoint2, negative when
        /// right, and zero when collinear, so points on an edge add nothing.
        /// </summary>
        private int isLeft(Points linePoint1, Points linePoint2, Points testPoint)
        {
            return Math.Sign((linePoint2.Latitude - linePoint1.Latitude) * (testPoint.Longitude - linePoint1.Longitude)
                     - (testPoint.Latitude - linePoint1.Latitude) * (linePoint2.Longitude - linePoint1.Longitude));
        }

        /// <summary>
        /// Lists of four or fewer points, empty included, come back as the same instance unchanged,
        /// which keeps Max and Min off an empty list. Larger lists become four min/max corners in
        /// the order built below; e.g. five points spanning lat 1..3 and long 4..9 give
        /// (1,4),(1,9),(3,4),(3,9) as (lat,long).
        /// </summary>
        public List<Points> FindRectangleBoundPolygon(List<Points> polygon)
        {
            if (polygon.Count <= 4)
                return polygon;

            var maxLat = polygon.Max(x => x.Latitude);
            var maxLong = polygon.Max(x => x.Longitude);
            var minLat = polygon.Min(x => x.Latitude);
            var minLong = polygon.Min(x => x.Longitude);
            return new List<Points>
                {
                   new Points(){Latitude=minLat,Longitude=minLong},
                         new Points(){Latitude=minLat,Longitude=maxLong},
                         new Points(){Latitude=maxLat,Longitude=minLong},
                         new Points(){Latitude=maxLat,Longitude=maxLong},
                };
        }
    }
}
