/*
 * Defines where a tooltip can sit and the attached properties that carry its text, colours and
 * position on any view. Setting HasTooltip to true adds a routing effect to the view, and the
 * platform code behind that effect reads these properties to draw the tooltip.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Effects
{
    /// <summary>Where a tooltip shows beside its view.</summary>
    public enum TooltipPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// A tooltip on a view: its text, colours and position, as attached properties. The phone's
    /// platform project draws it (effect "BriviRel.TooltipEffect").
    /// </summary>
    public static class TooltipEffect
    {
        /// <summary>
        /// Its change callback is what attaches the effect, so the callback runs only when the
        /// value actually changes; leaving it at its default of false adds nothing.
        /// </summary>
        public static readonly BindableProperty HasTooltipProperty = BindableProperty.CreateAttached("HasTooltip", typeof(bool), typeof(TooltipEffect), false, propertyChanged: OnHasTooltipChanged);
        public static readonly BindableProperty TextProperty = BindableProperty.CreateAttached("Text", typeof(string), typeof(TooltipEffect), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.CreateAttached("TextColor", typeof(Color), typeof(TooltipEffect), Color.Default);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(TooltipEffect), Color.Default);
        /// <summary>
        /// With no Position set, the tooltip sits below its view.
        /// </summary>
        public static readonly BindableProperty PositionProperty = BindableProperty.CreateAttached("Position", typeof(TooltipPosition), typeof(TooltipEffect), TooltipPosition.Bottom);

        public static bool GetHasTooltip(BindableObject view) => (bool)view.GetValue(HasTooltipProperty);
        public static void SetHasTooltip(BindableObject view, bool value) => view.SetValue(HasTooltipProperty, value);
        public static string GetText(BindableObject view) => (string)view.GetValue(TextProperty);
        public static void SetText(BindableObject view, string value) => view.SetValue(TextProperty, value);
        public static Color GetTextColor(BindableObject view) => (Color)view.GetValue(TextColorProperty);
        public static void SetTextColor(BindableObject view, Color value) => view.SetValue(TextColorProperty, value);
        public static Color GetBackgroundColor(BindableObject view) => (Color)view.GetValue(BackgroundColorProperty);
        public static void SetBackgroundColor(BindableObject view, Color value) => view.SetValue(BackgroundColorProperty, value);
        public static TooltipPosition GetPosition(BindableObject view) => (TooltipPosition)view.GetValue(PositionProperty);
        public static void SetPosition(BindableObject view, TooltipPosition value) => view.SetValue(PositionProperty, value);

        /// <summary>
        /// Only a change to true acts here; bindables that are not views are ignored, since only a
        /// View offers the Effects list.
        /// </summary>
        private static void OnHasTooltipChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is View view && (bool)newValue)
            {
                view.Effects.Add(new ControlTooltipEffect());
            }
        }

        /// <summary>
        /// Private, so HasTooltip is the only way to attach it; the id passed to the base is the
        /// resolution group and effect name that the platform effect is registered under.
        /// </summary>
        private class ControlTooltipEffect : RoutingEffect
        {
            public ControlTooltipEffect() : base("BriviRel.TooltipEffect") { }
        }
    }
}
