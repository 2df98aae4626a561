using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(BriviRel.Core.SaveAndViewService))]

namespace BriviRel.Core
{
    /// <summary>
    /// The headless phone's ISaveAndView: writes the file into the app's export folder
    /// (FileSystem.CacheDirectory/Exports); there is nothing to open it with.
    /// </summary>
    public class SaveAndViewService : ISaveAndView
    {
        public static string ExportFolder => Path.Combine(FileSystem.CacheDirectory, "Exports");

        public void SaveAndView(string fileName, string contentType, MemoryStream stream)
        {
            Directory.CreateDirectory(ExportFolder);
            File.WriteAllBytes(Path.Combine(ExportFolder, fileName), stream.ToArray());
        }
    }
}
