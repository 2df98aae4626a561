using System;
using Xamarin.Forms;

namespace BriviRel.Core
{
    /// <summary>Shows the device's progress overlay with a message until disposed.</summary>
    public class HUDService : IDisposable
    {
        private readonly IHUDProvider provider;

        public HUDService() : this(null) { }

        public HUDService(string message)
        {
            provider = DependencyService.Get<IHUDProvider>();
            provider?.DisplayProgress(message);
        }

        public void Dispose() => provider?.Dismiss();
    }
}
