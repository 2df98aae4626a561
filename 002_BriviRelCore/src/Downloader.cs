using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BriviRel.Utilities.Constant;
using Xamarin.Essentials;

namespace BriviRel.Core
{
    /// <summary>
    /// Downloads a file into the phone's downloads (here a folder of the app's cache), reporting 100
    /// when it is saved. A relative address is taken from the API's host.
    /// </summary>
    public class Downloader : IDownloader
    {
        public static string DownloadFolder => Path.Combine(FileSystem.CacheDirectory, "Downloads");

        public async Task DownloadFileAsync(string url, IProgress<double> progress, CancellationToken token)
        {
            var address = Uri.TryCreate(url, UriKind.Absolute, out var absolute) ? absolute : new Uri(new Uri(ServerConfig.ApiEndpoint), url);
            using (var client = new HttpClient())
            {
                var bytes = await client.GetByteArrayAsync(address, token);
                Directory.CreateDirectory(DownloadFolder);
                File.WriteAllBytes(Path.Combine(DownloadFolder, Path.GetFileName(address.LocalPath)), bytes);
            }
            progress?.Report(100);
        }
    }
}
