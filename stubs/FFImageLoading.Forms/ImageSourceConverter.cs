// Stand-in for FFImageLoading.Forms.ImageSourceConverter (not served by any registry here): turns
// a string into an ImageSource the way FFImageLoading reads it: http(s) URLs, "resource://" embedded
// resources (looked up in the loaded assemblies), anything else a file.
using System;
using System.Linq;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        private const string ResourcePrefix = "resource://";

        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            var text = value.Trim();
            if (text.StartsWith(ResourcePrefix, StringComparison.OrdinalIgnoreCase))
            {
                var name = text.Substring(ResourcePrefix.Length);
                var assembly = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic)
                    .FirstOrDefault(a => a.GetManifestResourceNames().Contains(name));
                return assembly == null ? null : ImageSource.FromResource(name, assembly);
            }

            if (Uri.TryCreate(text, UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return ImageSource.FromUri(uri);
            }

            return ImageSource.FromFile(text);
        }
    }
}
