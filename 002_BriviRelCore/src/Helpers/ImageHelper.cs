using System;
using System.IO;

namespace BriviRel.Core.Helpers
{
    /// <summary>Photos the app sends to the server.</summary>
    public static class ImageHelper
    {
        /// <summary>The photo's file as base64, as the server takes it (the phone's head would shrink it first, to maxSize bytes); empty with no photo.</summary>
        public static string ResizeImageToBase64(this string path, long maxSize = 0)
        {
            return string.IsNullOrEmpty(path) ? string.Empty : Convert.ToBase64String(File.ReadAllBytes(path));
        }
    }
}
