// Stand-in for Xamarin.Essentials.Launcher (the served package throws off a phone): no other app
// here to open the address, so it is printed to standard error.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }
            Console.Error.WriteLine("Launcher.OpenAsync: " + uri);
            return Task.CompletedTask;
        }
    }
}
