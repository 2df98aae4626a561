using System;
using Xamarin.Forms;

namespace BriviRel.Core.GoogleMap.Behaviors
{
    /// <summary>A behaviour of a map that follows the map's binding context, so its bindable properties bind to the map's view model.</summary>
    public abstract class MapBehavior : Behavior<Xamarin.Forms.GoogleMaps.Map>
    {
        /// <summary>The map the behaviour is attached to; null while none is.</summary>
        protected Xamarin.Forms.GoogleMaps.Map Map { get; private set; }

        protected override void OnAttachedTo(Xamarin.Forms.GoogleMaps.Map bindable)
        {
            base.OnAttachedTo(bindable);
            Map = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnMapBindingContextChanged;
        }

        protected override void OnDetachingFrom(Xamarin.Forms.GoogleMaps.Map bindable)
        {
            bindable.BindingContextChanged -= OnMapBindingContextChanged;
            Map = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnMapBindingContextChanged(object sender, EventArgs e) => BindingContext = Map.BindingContext;
    }
}
