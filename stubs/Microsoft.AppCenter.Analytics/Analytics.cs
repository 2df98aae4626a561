// Stand-in for Microsoft.AppCenter.Analytics (the App Center service is not reached from here):
// TrackEvent is callable and does nothing.
namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name)
        {
        }
    }
}
