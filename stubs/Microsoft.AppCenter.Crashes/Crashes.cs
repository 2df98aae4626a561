// Stand-in for Microsoft.AppCenter.Crashes (the App Center service is not reached from here):
// TrackError is callable and does nothing.
using System;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception)
        {
        }
    }
}
