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
    }
}
