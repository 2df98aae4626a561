/*
 * Fetches an app's help topics with a GET whose query carries the app id and the escaped culture,
 * through TryCallAsync with no fallback value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The help topics through the API.</summary>
    public class HelperService : ServiceBase, IHelperService
    {
        public Task<List<HelperResponse>> GetListHelper(int appId, string culture)
        {
            var uri = $"api/helper/list?appId={appId}&culture={Uri.EscapeDataString(culture ?? string.Empty)}";
            return TryCallAsync(() => RequestProvider.GetAsync<List<HelperResponse>>(uri));
        }
    }
}
