// Stand-in for Xamarin.Essentials.MediaPicker / FilePicker / PickOptions / FilePickerFileType (the
// served package throws off a phone): there is no camera and no gallery on this machine, so a photo
// taken or picked is an image the stand-in makes itself (a small grey bitmap in a DCIM folder of the
// machine's temp folder); there is no user to choose a file, so a file pick ends as a cancelled one
// (null).
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync()
        {
            return Task.FromResult(Photo());
        }

        public static Task<FileResult> PickPhotoAsync()
        {
            return Task.FromResult(Photo());
        }

        /// <summary>A new 4x4 grey 24-bit bitmap, named as a phone names its photos.</summary>
        private static FileResult Photo()
        {
            const int side = 4, rowBytes = side * 3, size = 54 + rowBytes * side;
            var bitmap = new byte[size];
            using (var writer = new BinaryWriter(new MemoryStream(bitmap)))
            {
                writer.Write((byte)'B');
                writer.Write((byte)'M');
                writer.Write(size);
                writer.Write(0);
                writer.Write(54);
                writer.Write(40);
                writer.Write(side);
                writer.Write(side);
                writer.Write((short)1);
                writer.Write((short)24);
                writer.Write(0);
                writer.Write(rowBytes * side);
            }
            for (var i = 54; i < size; i++)
            {
                bitmap[i] = 0x80;
            }
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "BriviRel", "DCIM")).FullName;
            var path = Path.Combine(folder, $"IMG_{DateTime.Now:yyyyMMdd_HHmmss_fff}.bmp");
            File.WriteAllBytes(path, bitmap);
            return new FileResult(path);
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
