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

    public class MoveCameraBehavior : MapBehavior
    {
        public static readonly BindableProperty RequestProperty =
            BindableProperty.Create(nameof(Request), typeof(MoveCameraRequest), typeof(MoveCameraBehavior), null,
                propertyChanged: (bindable, oldValue, newValue) => ((MoveCameraBehavior)bindable).OnRequestChanged((MoveCameraRequest)oldValue, (MoveCameraRequest)newValue));

        public MoveCameraRequest Request
        {
            get => (MoveCameraRequest)GetValue(RequestProperty);
            set => SetValue(RequestProperty, value);
        }

        private void OnRequestChanged(MoveCameraRequest oldValue, MoveCameraRequest newValue)
        {
            if (oldValue != null)
            {
                oldValue.Move = null;
            }
            if (newValue != null)
            {
                newValue.Move = update => Map?.MoveCamera(update);
            }
        }
    }
}
