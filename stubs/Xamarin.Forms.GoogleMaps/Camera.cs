// Stand-in for Xamarin.Forms.GoogleMaps (CameraPosition, CameraUpdate, CameraUpdateFactory; not
// served by any registry here): where the camera looks, and the moves the app asks of it.
namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// Only the target and the zoom are kept. The library's camera position also carries a bearing
    /// and a tilt, which this stub cannot hold, so every camera here faces north and looks straight
    /// down.
    /// </summary>
    public sealed class CameraPosition
    {
        public CameraPosition(Position target, double zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public Position Target { get; }

        public double Zoom { get; }
    }

    public sealed class CameraUpdate
    {
        internal CameraUpdate(Position position, double? zoom)
        {
            Position = position;
            Zoom = zoom;
        }

        internal CameraUpdate(Bounds bounds, int padding)
        {
            Bounds = bounds;
            Padding = padding;
        }

        internal Position Position { get; }

        /// <summary>Null keeps the current zoom.</summary>
        internal double? Zoom { get; }

        internal Bounds Bounds { get; }

        internal int Padding { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewPosition(Position position)
        {
            return new CameraUpdate(position, null);
        }

        public static CameraUpdate NewPositionZoom(Position position, double zoom)
        {
            return new CameraUpdate(position, zoom);
        }

        public static CameraUpdate NewCamera(Position position, double zoom)
        {
            return new CameraUpdate(position, zoom);
        }

        public static CameraUpdate NewBounds(Bounds bounds, int padding)
        {
            return new CameraUpdate(bounds, padding);
        }
    }
}
