/*
 * Plays a short scale or spin animation on a view when it is tapped: attaching adds the behavior's
 * tap recognizer to the view, detaching removes it, and the AnimationType bindable property picks
 * the animation, with None doing nothing.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Behaviors
{
    public enum AnimationType
    {
        None,
        Scale,
        Rotate
    }

    /// <summary>Animates a view when it is tapped, so a tap on an icon or label is seen.</summary>
    public class ViewTappedBehavior : Behavior<View>
    {
        public static readonly BindableProperty AnimationTypeProperty =
            BindableProperty.Create(nameof(AnimationType), typeof(AnimationType), typeof(ViewTappedBehavior), AnimationType.None);

        /// <summary>
        /// Kept in a field so that detaching removes the same recognizer object that attaching
        /// added.
        /// </summary>
        private readonly TapGestureRecognizer tap = new TapGestureRecognizer();

        public AnimationType AnimationType
        {
            get => (AnimationType)GetValue(AnimationTypeProperty);
            set => SetValue(AnimationTypeProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            tap.Tapped += OnTapped;
            bindable.GestureRecognizers.Add(tap);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.GestureRecognizers.Remove(tap);
            tap.Tapped -= OnTapped;
            base.OnDetachingFrom(bindable);
        }

        private async void OnTapped(object sender, System.EventArgs e)
        {
            if (AnimationType == AnimationType.Scale && sender is View view)
            {
                // Shrinks to 90% over 50 ms, then grows back to full size over 50 ms.
                await view.ScaleTo(0.9, 50);
                await view.ScaleTo(1, 50);
            }
            else if (AnimationType == AnimationType.Rotate && sender is View rotated)
            {
                await rotated.RotateTo(360, 200);
                // Resetting the angle lets the next tap spin a full turn again from 0 to 360.
                rotated.Rotation = 0;
            }
        }
    }
}
