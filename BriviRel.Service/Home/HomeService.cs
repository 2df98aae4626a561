using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The home menu through the API.</summary>
    public class HomeService : ServiceBase, IHomeService
    {
        public Task<List<MenuItemRespone>> GetHomeMenuAsync(int appId, string culture)
        {
            var uri = $"api/home/menu?appId={appId}&culture={Uri.EscapeDataString(culture ?? string.Empty)}";
            return TryCallAsync(() => RequestProvider.GetAsync<List<MenuItemRespone>>(uri));
        }
    }
}
