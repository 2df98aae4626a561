// Stand-in for Rg.Plugins.Popup (MoveAnimation, MoveAnimationOptions, PaddingSide; not served by any
// registry here): plain holders of the popup's animation and padding settings; nothing is animated.
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public class MoveAnimation
    {
        public int DurationIn { get; set; }

        public int DurationOut { get; set; }

        public Easing EasingIn { get; set; }

        public Easing EasingOut { get; set; }

        public bool HasBackgroundAnimation { get; set; }

        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Top,
        Bottom,
        Right
    }

    public enum PaddingSide
    {
        Bottom
    }
}
