// Stand-in for Xamarin.Forms.GoogleMaps (Pin, PinType, BitmapDescriptor, BitmapDescriptorFactory,
// Polyline, Polygon, Circle; not served by any registry here): what the map draws, as plain values.
// A pin's info window is shown when it is the map's selected pin.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// Place is the only member here, so a new Pin's Type is Place. In the library, Generic is the
    /// first member and therefore the default, and SavedPin and SearchResult also exist.
    /// </summary>
    public enum PinType
    {
        Place
    }

    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(string resource)
        {
            Resource = resource;
        }

        internal BitmapDescriptor(View view)
        {
            View = view;
        }

        public string Resource { get; }

        /// <summary>The view drawn as the pin's image (FromView).</summary>
        public View View { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(string resource)
        {
            return new BitmapDescriptor(resource);
        }

        public static BitmapDescriptor FromView(View view)
        {
            return new BitmapDescriptor(view);
        }
    }

    public class Pin
    {
        public string Address { get; set; }

        public Point Anchor { get; set; } = new Point(0.5, 1d);

        public BitmapDescriptor Icon { get; set; }

        public bool IsDraggable { get; set; }

        public bool IsInfoWindowShown { get; internal set; }

        public bool IsVisible { get; set; } = true;

        public string Label { get; set; }

        public Position Position { get; set; }

        public object Tag { get; set; }

        public PinType Type { get; set; }

        public int ZIndex { get; set; }

        internal Map Map { get; set; }

        public void ShowInfoWindow()
        {
            if (Map != null && Map.Pins.Contains(this))
            {
                Map.SelectedPin = this;
            }
            IsInfoWindowShown = true;
        }

        public void HideInfoWindow()
        {
            IsInfoWindowShown = false;
        }
    }

    public class Polyline
    {
        public bool IsClickable { get; set; }

        public IList<Position> Positions { get; } = new List<Position>();

        public Color StrokeColor { get; set; } = Color.Blue;

        public float StrokeWidth { get; set; } = 1f;

        public int ZIndex { get; set; }
    }

    public class Polygon
    {
        public Color FillColor { get; set; } = Color.Blue;

        public IList<Position> Positions { get; } = new List<Position>();

        public Color StrokeColor { get; set; } = Color.Blue;

        public float StrokeWidth { get; set; } = 1f;
    }

    public class Circle
    {
        public Position Center { get; set; }

        public Color FillColor { get; set; } = Color.Blue;

        public Distance Radius { get; set; }

        public Color StrokeColor { get; set; } = Color.Blue;

        public float StrokeWidth { get; set; } = 1f;
    }
}
