// Stand-in for Xamarin.Essentials.MediaPicker / FilePicker / PickOptions / FilePickerFileType (the
// served package throws off a phone): there is no camera and no user to choose a file on this
// machine, so every pick ends as a cancelled one (null).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync()
        {
            return Task.FromResult<FileResult>(null);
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
