using System.Collections.ObjectModel;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core.GoogleMap.Behaviors
{
    /// <summary>Keeps the map's pins the same as a view model's collection of pins.</summary>
    public class BindingPinsBehavior : BindingCollectionBehavior<Pin>
    {
        protected override ObservableCollection<Pin> Target(Xamarin.Forms.GoogleMaps.Map map) => map.Pins;
    }
}
