// Stand-in for Xamarin.Essentials.Clipboard (the served package throws off a phone): the text is
// held in memory for the life of the process.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        static string text;

        public static Task SetTextAsync(string value)
        {
            text = value;
            return Task.CompletedTask;
        }
    }
}
