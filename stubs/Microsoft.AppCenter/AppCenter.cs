// Stand-in for Microsoft.AppCenter (the App Center service is not reached from here): Start is
// callable and does nothing.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}
