// Stand-in of the fleet server: the maker's dealers and service agencies (agency-seed.json), found
// by a keyword in their name or address, accents ignored.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/agency/list.</summary>
    public static class AgencyRoutes
    {
        public class Agency
        {
            public int PK_AgencyID { get; set; }
            public string AgencyName { get; set; }
            public string AgencyTypeName { get; set; }
            public string Address { get; set; }
            public double Latitude { get; set; }
            public double Longitude { get; set; }
        }

        private class AgencyStore
        {
            public List<Agency> Agencies { get; set; } = new List<Agency>();
        }

        private static string Plain(string text)
        {
            var decomposed = (text ?? string.Empty).Replace('đ', 'd').Replace('Đ', 'D').Normalize(NormalizationForm.FormD);
            return new string(decomposed.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray()).ToLowerInvariant();
        }

        public static void Map(WebApplication app)
        {
            using var stream = typeof(AgencyRoutes).Assembly.GetManifestResourceStream("ApiServer.agency-seed.json");
            var agencies = JsonSerializer.Deserialize<AgencyStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web)).Agencies;

            app.MapGet("/api/agency/list", (string keyword) =>
            {
                var text = Plain(keyword).Trim();
                return agencies.Where(x => text.Length == 0 || Plain(x.AgencyName).Contains(text) || Plain(x.Address).Contains(text)).ToList();
            });
        }
    }
}
