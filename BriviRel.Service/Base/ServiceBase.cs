using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BriviRel.Service
{
    /// <summary>What the services share: the request provider, and calls whose failure gives a plain answer.</summary>
    public abstract class ServiceBase
    {
        protected RequestProvider RequestProvider { get; } = new RequestProvider();

        /// <summary>
        /// Runs a call to the API. When the server does not answer, answers with an error or with
        /// an unreadable body, gives the fallback (null, false), which the callers treat as a failure.
        /// </summary>
        protected static async Task<T> TryCallAsync<T>(Func<Task<T>> call, T fallback = default)
        {
            try
            {
                return await call();
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is JsonException)
            {
                Debug.WriteLine($"API call failed: {ex.Message}");
                return fallback;
            }
        }
    }
}
