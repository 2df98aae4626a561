// Stand-in for Xamarin.Essentials.FileSystem (the served package throws off a phone): the cache
// directory is a folder of the app under the machine's temp folder.
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string CacheDirectory
        {
            get
            {
                var path = Path.Combine(Path.GetTempPath(), "BriviRel", "cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
