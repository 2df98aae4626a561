// Stand-in for Xamarin.Forms.GoogleMaps.Map (not served by any registry here): the map itself is
// drawn by the device, so this view holds what it shows (pins, lines, shapes, the selected pin, the
// map type and settings) and where its camera is. Camera moves update the camera position and then
// raise CameraIdled, as the map does when it comes to rest; the Send* methods are what the
// platform calls on a user's tap.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;

// The map is written in XAML without a prefix, in the Forms namespace.
[assembly: Xamarin.Forms.XmlnsDefinition("http://xamarin.com/schemas/2014/forms", "Xamarin.Forms.GoogleMaps")]

namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// Only two of the library's map types exist here. Satellite, Terrain and None are missing, so
    /// XAML or code that sets one of them fails against this stub.
    /// </summary>
    public enum MapType
    {
        Street,
        Hybrid
    }

    public sealed class UiSettings
    {
        public bool MapToolbarEnabled { get; set; } = true;

        public bool MyLocationButtonEnabled { get; set; } = true;

        public bool RotateGesturesEnabled { get; set; } = true;

        public bool ZoomControlsEnabled { get; set; } = true;

        public bool ZoomGesturesEnabled { get; set; } = true;
    }

    public sealed class CameraIdledEventArgs : EventArgs
    {
        internal CameraIdledEventArgs(CameraPosition position)
        {
            Position = position;
        }

        public CameraPosition Position { get; }
    }

    public sealed class MapClickedEventArgs : EventArgs
    {
        internal MapClickedEventArgs(Position point)
        {
            Point = point;
        }

        public Position Point { get; }
    }

    public sealed class PinClickedEventArgs : EventArgs
    {
        internal PinClickedEventArgs(Pin pin)
        {
            Pin = pin;
        }

        public Pin Pin { get; }

        /// <summary>Set by a handler to keep the map from selecting the pin.</summary>
        public bool Handled { get; set; }
    }

    public sealed class SelectedPinChangedEventArgs : EventArgs
    {
        internal SelectedPinChangedEventArgs(Pin selectedPin)
        {
            SelectedPin = selectedPin;
        }

        public Pin SelectedPin { get; }
    }

    public class Map : View
    {
        private const double MaxZoom = 21d;
        private const double TileSize = 256d;

        public static readonly BindableProperty InitialCameraUpdateProperty =
            BindableProperty.Create(nameof(InitialCameraUpdate), typeof(CameraUpdate), typeof(Map),
                propertyChanged: OnInitialCameraUpdateChanged);

        public static readonly BindableProperty IsTrafficEnabledProperty =
            BindableProperty.Create(nameof(IsTrafficEnabled), typeof(bool), typeof(Map), false);

        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        public static readonly BindableProperty MyLocationEnabledProperty =
            BindableProperty.Create(nameof(MyLocationEnabled), typeof(bool), typeof(Map), false);

        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Map), default(Thickness));

        public static readonly BindableProperty SelectedPinProperty =
            BindableProperty.Create(nameof(SelectedPin), typeof(Pin), typeof(Map), default(Pin), BindingMode.TwoWay,
                propertyChanged: OnSelectedPinChanged);

        private bool cameraMoved;

        public Map()
        {
            Pins.CollectionChanged += OnPinsChanged;
        }

        public event EventHandler<CameraIdledEventArgs> CameraIdled;

        public event EventHandler<MapClickedEventArgs> MapClicked;

        public event EventHandler<PinClickedEventArgs> PinClicked;

        public event EventHandler<SelectedPinChangedEventArgs> SelectedPinChanged;

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new Position(0d, 0d), 2d);

        public ObservableCollection<Circle> Circles { get; } = new ObservableCollection<Circle>();

        public CameraUpdate InitialCameraUpdate
        {
            get { return (CameraUpdate)GetValue(InitialCameraUpdateProperty); }
            set { SetValue(InitialCameraUpdateProperty, value); }
        }

        public bool IsTrafficEnabled
        {
            get { return (bool)GetValue(IsTrafficEnabledProperty); }
            set { SetValue(IsTrafficEnabledProperty, value); }
        }

        public MapType MapType
        {
            get { return (MapType)GetValue(MapTypeProperty); }
            set { SetValue(MapTypeProperty, value); }
        }

        public bool MyLocationEnabled
        {
            get { return (bool)GetValue(MyLocationEnabledProperty); }
            set { SetValue(MyLocationEnabledProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public ObservableCollection<Polygon> Polygons { get; } = new ObservableCollection<Polygon>();

        public ObservableCollection<Polyline> Polylines { get; } = new ObservableCollection<Polyline>();

        public Pin SelectedPin
        {
            get { return (Pin)GetValue(SelectedPinProperty); }
            set { SetValue(SelectedPinProperty, value); }
        }

        public UiSettings UiSettings { get; } = new UiSettings();

        /// <summary>
        /// The animate argument is ignored. The region is turned into bounds with no padding, and
        /// the camera is set at once through MoveCamera. When animate is true, the library's map
        /// moves there smoothly instead.
        /// </summary>
        public void MoveToRegion(MapSpan region, bool animate = true)
        {
            var halfLatitude = region.LatitudeDegrees / 2d;
            var halfLongitude = region.LongitudeDegrees / 2d;
            var bounds = new Bounds(
                new Position(region.Center.Latitude - halfLatitude, region.Center.Longitude - halfLongitude),
                new Position(region.Center.Latitude + halfLatitude, region.Center.Longitude + halfLongitude));
            MoveCamera(CameraUpdateFactory.NewBounds(bounds, 0));
        }

        public void MoveCamera(CameraUpdate cameraUpdate)
        {
            cameraMoved = true;
            CameraPosition = Apply(cameraUpdate);
            CameraIdled?.Invoke(this, new CameraIdledEventArgs(CameraPosition));
        }

        /// <summary>
        /// The duration is ignored. The camera jumps at once, and CameraIdled is raised before an
        /// already completed task is returned. The library animates over the duration, and its task
        /// completes only when the animation ends.
        /// </summary>
        public Task AnimateCamera(CameraUpdate cameraUpdate, TimeSpan? duration = null)
        {
            MoveCamera(cameraUpdate);
            return Task.CompletedTask;
        }

        /// <summary>A tap on a pin: raises PinClicked and, unless a handler handled it, selects the pin.</summary>
        public bool SendPinClicked(Pin pin)
        {
            var args = new PinClickedEventArgs(pin);
            PinClicked?.Invoke(this, args);
            if (!args.Handled)
            {
                SelectedPin = pin;
            }
            return args.Handled;
        }

        /// <summary>A tap on the map away from any pin: raises MapClicked and clears the selection.</summary>
        public void SendMapClicked(Position point)
        {
            MapClicked?.Invoke(this, new MapClickedEventArgs(point));
            SelectedPin = null;
        }

        private static void OnInitialCameraUpdateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var map = (Map)bindable;
            if (!map.cameraMoved && newValue is CameraUpdate update)
            {
                map.CameraPosition = map.Apply(update);
            }
        }

        private static void OnSelectedPinChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue is Pin oldPin)
            {
                oldPin.IsInfoWindowShown = false;
            }
            if (newValue is Pin newPin)
            {
                newPin.IsInfoWindowShown = true;
            }
            var map = (Map)bindable;
            map.SelectedPinChanged?.Invoke(map, new SelectedPinChangedEventArgs((Pin)newValue));
        }

        private void OnPinsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (Pin pin in e.OldItems)
                {
                    pin.Map = null;
                }
            }
            if (e.NewItems != null)
            {
                foreach (Pin pin in e.NewItems)
                {
                    pin.Map = this;
                }
            }
            if (SelectedPin != null && !Pins.Contains(SelectedPin))
            {
                SelectedPin = null;
            }
        }

        private CameraPosition Apply(CameraUpdate update)
        {
            if (update.Bounds == null)
            {
                return new CameraPosition(update.Position, update.Zoom ?? CameraPosition.Zoom);
            }
            return new CameraPosition(update.Bounds.Center, FitZoom(update.Bounds, update.Padding));
        }

        // The largest zoom at which the bounds fit the view less the padding, on Google's
        // 256-unit Web Mercator tiles. Before the view has a size, one tile is taken as its size.
        private double FitZoom(Bounds bounds, int padding)
        {
            var width = Math.Max((Width > 0 ? Width : TileSize) - 2 * padding, 1d);
            var height = Math.Max((Height > 0 ? Height : TileSize) - 2 * padding, 1d);

            var longitudeSpan = bounds.NorthEast.Longitude - bounds.SouthWest.Longitude;
            if (longitudeSpan < 0d)
            {
                longitudeSpan += 360d;
            }
            var longitudeFraction = longitudeSpan / 360d;
            var latitudeFraction = (MercatorY(bounds.NorthEast.Latitude) - MercatorY(bounds.SouthWest.Latitude)) / (2d * Math.PI);

            var zoom = MaxZoom;
            if (longitudeFraction > 0d)
            {
                zoom = Math.Min(zoom, Math.Log(width / TileSize / longitudeFraction, 2d));
            }
            if (latitudeFraction > 0d)
            {
                zoom = Math.Min(zoom, Math.Log(height / TileSize / latitudeFraction, 2d));
            }
            return Math.Max(zoom, 0d);
        }

        private static double MercatorY(double latitude)
        {
            var clamped = Math.Min(Math.Max(latitude, -85d), 85d) * Math.PI / 180d;
            return Math.Log(Math.Tan(Math.PI / 4d + clamped / 2d));
        }
    }
}
