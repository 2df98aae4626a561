// Stand-in of the fleet server: the command line that starts it on 127.0.0.1.
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

namespace ApiServer
{
    internal static class Program
    {
        /// <summary>Starts the server on the port given first on the command line (default 5080) and runs until stopped.</summary>
        private static async Task Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var app = await ApiServerHost.StartAppAsync(port);
            Console.WriteLine($"Fleet server stand-in on {ApiServerHost.BaseAddress(app)} (Ctrl+C stops it)");
            await app.WaitForShutdownAsync();
        }
    }
}
