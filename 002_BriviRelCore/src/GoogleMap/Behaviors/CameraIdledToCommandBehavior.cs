/*
 * Turns map events into view model commands. The base class hooks the subclass's event when it
 * attaches to a map and unhooks it when detaching. Each time the event fires, its args go to the
 * bound Command if that command can run with them. The subclass here hooks the camera-idle event.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core.GoogleMap.Behaviors
{
    /// <summary>Runs a view model's command with the event args when the map raises its event (chosen by the subclass).</summary>
    public abstract class EventToCommandBehaviorBase : MapBehavior
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehaviorBase));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(Xamarin.Forms.GoogleMaps.Map bindable)
        {
            base.OnAttachedTo(bindable);
            Subscribe(bindable);
        }

        protected override void OnDetachingFrom(Xamarin.Forms.GoogleMaps.Map bindable)
        {
            Unsubscribe(bindable);
            base.OnDetachingFrom(bindable);
        }

        protected abstract void Subscribe(Xamarin.Forms.GoogleMaps.Map map);

        protected abstract void Unsubscribe(Xamarin.Forms.GoogleMaps.Map map);

        /// <summary>
        /// When no command is bound or CanExecute refuses the args, the event is dropped and
        /// nothing runs.
        /// </summary>
        protected void Run(EventArgs args)
        {
            if (Command != null && Command.CanExecute(args))
            {
                Command.Execute(args);
            }
        }
    }

    /// <summary>Runs the command with the CameraIdledEventArgs each time the map's camera comes to rest.</summary>
    public class CameraIdledToCommandBehavior : EventToCommandBehaviorBase
    {
        /// <summary>
        /// The same method is added here and removed on detaching, so unsubscribing takes off
        /// exactly this handler.
        /// </summary>
        protected override void Subscribe(Xamarin.Forms.GoogleMaps.Map map) => map.CameraIdled += OnCameraIdled;

        protected override void Unsubscribe(Xamarin.Forms.GoogleMaps.Map map) => map.CameraIdled -= OnCameraIdled;

        private void OnCameraIdled(object sender, CameraIdledEventArgs e) => Run(e);
    }
}
