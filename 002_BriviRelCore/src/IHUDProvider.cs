namespace BriviRel.Core
{
    /// <summary>The device's progress overlay, found through DependencyService.</summary>
    public interface IHUDProvider
    {
        void DisplayProgress(string message);

        void Dismiss();
    }

    /// <summary>The overlay where the device has none of its own: it keeps only whether it is shown.</summary>
    public class HUDProvider : IHUDProvider
    {
        public bool IsShown { get; private set; }

        public void DisplayProgress(string message) => IsShown = true;

        public void Dismiss() => IsShown = false;
    }
}
