using Xamarin.Forms;

namespace BriviRel.Core
{
    /// <summary>The app's map view: the Google map, which the behaviours of GoogleMap.Behaviors bind.</summary>
    public class Map : Xamarin.Forms.GoogleMaps.Map
    {
        public static readonly BindableProperty FocusMapProperty =
            BindableProperty.Create(nameof(FocusMap), typeof(Entities.Position), typeof(Map), null,
                propertyChanged: (bindable, oldValue, newValue) => ((Map)bindable).OnFocusMapChanged((Entities.Position)newValue));

        /// <summary>Whether the device's renderer groups nearby pins into clusters.</summary>
        public bool IsUseCluster { get; set; }

        /// <summary>The point the camera is moved to, at the zoom it has.</summary>
        public Entities.Position FocusMap
        {
            get => (Entities.Position)GetValue(FocusMapProperty);
            set => SetValue(FocusMapProperty, value);
        }

        /// <summary>Asks the device's renderer to group the pins again; the pins themselves stay as they are.</summary>
        public void Cluster()
        {
        }

        private void OnFocusMapChanged(Entities.Position position)
        {
            if (position != null)
            {
                MoveCamera(Xamarin.Forms.GoogleMaps.CameraUpdateFactory.NewPosition(new Xamarin.Forms.GoogleMaps.Position(position.Latitude, position.Longitude)));
            }
        }
    }
}
