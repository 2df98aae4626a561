using System;
using System.Threading;
using System.Threading.Tasks;

namespace BriviRel.Core
{
    /// <summary>The phone's download of a file (an image, a video) into its gallery; the progress goes from 0 to 100.</summary>
    public interface IDownloader
    {
        Task DownloadFileAsync(string url, IProgress<double> progress, CancellationToken token);
    }
}
