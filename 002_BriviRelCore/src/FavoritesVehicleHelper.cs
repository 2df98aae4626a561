using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace BriviRel.Core
{
    /// <summary>The items the user marked as favourites on this phone, kept in the preferences.</summary>
    public static partial class FavoritesVehicleHelper
    {
        private const string FavoritesIssueKey = "FavoritesIssue";

        private static List<string> FavoritesIssues()
        {
            return Preferences.Get(FavoritesIssueKey, string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>Whether the support issue is a favourite.</summary>
        public static bool IsFavoritesIssue(Guid issueId) => FavoritesIssues().Contains(issueId.ToString());

        /// <summary>Marks the support issue as a favourite, or takes the mark off.</summary>
        public static void UpdateFavoritesIssue(Guid issueId)
        {
            var favorites = FavoritesIssues();
            if (!favorites.Remove(issueId.ToString()))
            {
                favorites.Add(issueId.ToString());
            }
            Preferences.Set(FavoritesIssueKey, string.Join(",", favorites));
        }

        private const string FavoritesVehicleOnlineKey = "FavoritesVehicleOnline";

        private static List<string> FavoritesVehiclesOnline()
        {
            return Preferences.Get(FavoritesVehicleOnlineKey, string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>Whether the vehicle (by plate) is a favourite of the vehicle list.</summary>
        public static bool IsFavoritesVehicleOnline(string vehiclePlate) => FavoritesVehiclesOnline().Contains(vehiclePlate);

        /// <summary>Marks the vehicle (by plate) as a favourite of the vehicle list, or takes the mark off.</summary>
        public static void UpdateFavoritesVehicleOnline(string vehiclePlate)
        {
            var favorites = FavoritesVehiclesOnline();
            if (!favorites.Remove(vehiclePlate))
            {
                favorites.Add(vehiclePlate);
            }
            Preferences.Set(FavoritesVehicleOnlineKey, string.Join(",", favorites));
        }
    }
}
