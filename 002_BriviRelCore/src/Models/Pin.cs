namespace BriviRel.Core.Models
{
    /// <summary>A pin the directions draw on the map.</summary>
    public class Pin : Xamarin.Forms.GoogleMaps.Pin
    {
    }
}
