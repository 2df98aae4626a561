using System;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core.GoogleMap.Behaviors
{
    /// <summary>Lets a view model move the map's camera at once: it calls the request, the behaviour moves the map.</summary>
    public class MoveCameraRequest
    {
        internal Action<CameraUpdate> Move { get; set; }

        /// <summary>Moves the camera of the map the request is bound to; does nothing while none is.</summary>
        public void MoveCamera(CameraUpdate cameraUpdate) => Move?.Invoke(cameraUpdate);
    }

    public class MoveCameraBehavior : Behavior<Xamarin.Forms.GoogleMaps.Map>
    {
        public static readonly BindableProperty RequestProperty =
            BindableProperty.Create(nameof(Request), typeof(MoveCameraRequest), typeof(MoveCameraBehavior), null,
                propertyChanged: (bindable, oldValue, newValue) => ((MoveCameraBehavior)bindable).OnRequestChanged((MoveCameraRequest)oldValue, (MoveCameraRequest)newValue));

        private Xamarin.Forms.GoogleMaps.Map map;

        public MoveCameraRequest Request
        {
            get => (MoveCameraRequest)GetValue(RequestProperty);
            set => SetValue(RequestProperty, value);
        }

        protected override void OnAttachedTo(Xamarin.Forms.GoogleMaps.Map bindable)
        {
            base.OnAttachedTo(bindable);
            map = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnMapBindingContextChanged;
        }

        protected override void OnDetachingFrom(Xamarin.Forms.GoogleMaps.Map bindable)
        {
            bindable.BindingContextChanged -= OnMapBindingContextChanged;
            map = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnMapBindingContextChanged(object sender, EventArgs e) => BindingContext = map.BindingContext;

        private void OnRequestChanged(MoveCameraRequest oldValue, MoveCameraRequest newValue)
        {
            if (oldValue != null)
            {
                oldValue.Move = null;
            }
            if (newValue != null)
            {
                newValue.Move = update => map?.MoveCamera(update);
            }
        }
    }
}
