using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BriviRel.Utilities.Constant;
using Newtonsoft.Json;

namespace BriviRel.Service
{
    /// <summary>
    /// Sends JSON to the API and reads its JSON answer. Addresses are relative to
    /// ServerConfig.ApiEndpoint. A failed call throws: HttpRequestException for no answer or an
    /// error status, TaskCanceledException for a timeout, JsonException for an unreadable body.
    /// </summary>
    public class RequestProvider
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public async Task<TResult> GetAsync<TResult>(string uri)
        {
            using var response = await client.GetAsync(ToAddress(uri));
            return await ReadAsync<TResult>(response);
        }

        /// <summary>The raw body of the answer, such as a file's content.</summary>
        public async Task<byte[]> GetBytesAsync(string uri)
        {
            using var response = await client.GetAsync(ToAddress(uri));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsByteArrayAsync();
        }

        public async Task<TResult> PostAsync<TRequest, TResult>(string uri, TRequest data)
        {
            using var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
            using var response = await client.PostAsync(ToAddress(uri), content);
            return await ReadAsync<TResult>(response);
        }

        private static Uri ToAddress(string uri)
        {
            return new Uri(new Uri(ServerConfig.ApiEndpoint), uri);
        }

        private static async Task<TResult> ReadAsync<TResult>(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            var json = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<TResult>(json);
        }
    }
}
