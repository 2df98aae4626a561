namespace BriviRel.Core
{
    /// <summary>The app's map view: the Google map, which the behaviours of GoogleMap.Behaviors bind.</summary>
    public class Map : Xamarin.Forms.GoogleMaps.Map
    {
    }
}
