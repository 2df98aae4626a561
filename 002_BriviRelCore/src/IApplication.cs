using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace BriviRel.Core
{
    /// <summary>The Android activity's window, found through DependencyService.</summary>
    public interface IApplication
    {
        void SetWindowSoftInputMode(WindowSoftInputModeAdjust mode);
    }
}
