using Xamarin.Essentials;

namespace BriviRel.Core.Interfaces
{
    /// <summary>Forces the screen into one orientation, as the camera pages do for full screen and rotation.</summary>
    public interface IScreenOrientServices
    {
        void ForcePortrait();

        void ForceLandscape();
    }

    /// <summary>The screen's orientation where the device has no activity of its own to turn: it keeps the one forced.</summary>
    public class ScreenOrientServices : IScreenOrientServices
    {
        public DisplayOrientation Orientation { get; private set; } = DisplayOrientation.Portrait;

        public void ForcePortrait() => Orientation = DisplayOrientation.Portrait;

        public void ForceLandscape() => Orientation = DisplayOrientation.Landscape;
    }
}
