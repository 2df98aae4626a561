using System.IO;
using Xamarin.Essentials;

namespace BriviRel.Core.Interfaces
{
    /// <summary>Where a player's snapshot is written, and the gallery it is then saved to.</summary>
    public interface ICameraSnapShotServices
    {
        string GetFolderPath();

        void SaveSnapShotToGalery(string filePath);
    }

    /// <summary>Snapshots where the device has no gallery of its own: written to the cache, saved to a "Pictures" folder beside it.</summary>
    public class CameraSnapShotServices : ICameraSnapShotServices
    {
        public string GetFolderPath() => Directory.CreateDirectory(Path.Combine(FileSystem.CacheDirectory, "Snapshots")).FullName;

        public void SaveSnapShotToGalery(string filePath)
        {
            var gallery = Directory.CreateDirectory(Path.Combine(FileSystem.CacheDirectory, "Pictures")).FullName;
            File.Copy(filePath, Path.Combine(gallery, Path.GetFileName(filePath)), true);
        }
    }
}
