// Stand-in for Xamarin.Essentials.Connectivity (the served package throws off a phone): the device
// counts as online; the app's server is reached or not through its own calls.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
