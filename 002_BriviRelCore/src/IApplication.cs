using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace BriviRel.Core
{
    /// <summary>The Android activity's window, found through DependencyService.</summary>
    public interface IApplication
    {
        void SetWindowSoftInputMode(WindowSoftInputModeAdjust mode);
    }

    /// <summary>The window where the device has no activity of its own: it keeps the mode set.</summary>
    public class ApplicationWindow : IApplication
    {
        public WindowSoftInputModeAdjust Mode { get; private set; }

        public void SetWindowSoftInputMode(WindowSoftInputModeAdjust mode) => Mode = mode;
    }
}
