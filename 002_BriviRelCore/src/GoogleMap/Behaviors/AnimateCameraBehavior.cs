using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core.GoogleMap.Behaviors
{
    /// <summary>Lets a view model move the map's camera: it calls the request, the behaviour moves the map.</summary>
    public class AnimateCameraRequest
    {
        internal Func<CameraUpdate, TimeSpan?, Task> Animate { get; set; }

        /// <summary>Moves the camera of the map the request is bound to; does nothing while none is.</summary>
        public Task AnimateCamera(CameraUpdate cameraUpdate, TimeSpan? duration = null)
        {
            return Animate?.Invoke(cameraUpdate, duration) ?? Task.CompletedTask;
        }
    }

    public class AnimateCameraBehavior : MapBehavior
    {
        public static readonly BindableProperty RequestProperty =
            BindableProperty.Create(nameof(Request), typeof(AnimateCameraRequest), typeof(AnimateCameraBehavior), null,
                propertyChanged: (bindable, oldValue, newValue) => ((AnimateCameraBehavior)bindable).OnRequestChanged((AnimateCameraRequest)oldValue, (AnimateCameraRequest)newValue));

        public AnimateCameraRequest Request
        {
            get => (AnimateCameraRequest)GetValue(RequestProperty);
            set => SetValue(RequestProperty, value);
        }

        private void OnRequestChanged(AnimateCameraRequest oldValue, AnimateCameraRequest newValue)
        {
            if (oldValue != null)
            {
                oldValue.Animate = null;
            }
            if (newValue != null)
            {
                newValue.Animate = (update, duration) => Map?.AnimateCamera(update, duration) ?? Task.CompletedTask;
            }
        }
    }
}
