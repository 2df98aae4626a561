// Stand-in for Xamarin.Essentials.MediaPicker / FilePicker / PickOptions / FilePickerFileType (the
// served package throws off a phone): there is no user to choose a file on this machine, so every
// pick ends as a cancelled one (null). The camera sees the image file that BRIVIREL_CAMERA_PHOTO
// names, as a phone's simulated camera does: each photo taken is a new file of it in the cache
// directory's Camera folder (the app copies a photo into the cache directory itself); with none
// named, the capture is cancelled.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync()
        {
            var seen = Environment.GetEnvironmentVariable("BRIVIREL_CAMERA_PHOTO");
            if (string.IsNullOrEmpty(seen) || !File.Exists(seen))
            {
                return Task.FromResult<FileResult>(null);
            }
            var photo = Path.Combine(Directory.CreateDirectory(Path.Combine(FileSystem.CacheDirectory, "Camera")).FullName, $"IMG_{DateTime.Now:yyyyMMdd_HHmmss}_{Guid.NewGuid():N}{Path.GetExtension(seen)}");
            File.Copy(seen, photo);
            return Task.FromResult(new FileResult(photo));
        }

        public static Task<FileResult> PickPhotoAsync()
        {
            return Task.FromResult<FileResult>(null);
        }
    }

    public static class FilePicker
    {
        public static Task<FileResult> PickAsync(PickOptions options)
        {
            return Task.FromResult<FileResult>(null);
        }
    }

    public class PickOptions
    {
        public FilePickerFileType FileTypes { get; set; }
    }

    public class FilePickerFileType
    {
        public static readonly FilePickerFileType Pdf = new FilePickerFileType();
    }
}
