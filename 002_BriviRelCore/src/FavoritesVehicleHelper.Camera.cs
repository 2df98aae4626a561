using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace BriviRel.Core
{
    /// <summary>The vehicles (by plate) whose camera images the user marked as favourites.</summary>
    public static partial class FavoritesVehicleHelper
    {
        private const string FavoritesVehicleImageKey = "FavoritesVehicleImage";

        private static List<string> FavoritesVehiclesImage()
        {
            return Preferences.Get(FavoritesVehicleImageKey, string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>Whether the vehicle's camera images are a favourite.</summary>
        public static bool IsFavoritesVehicleImage(string vehiclePlate) => FavoritesVehiclesImage().Contains(vehiclePlate);

        /// <summary>Marks the vehicle's camera images as a favourite, or takes the mark off.</summary>
        public static void UpdateFavoritesVehicleImage(string vehiclePlate)
        {
            var favorites = FavoritesVehiclesImage();
            if (!favorites.Remove(vehiclePlate))
            {
                favorites.Add(vehiclePlate);
            }
            Preferences.Set(FavoritesVehicleImageKey, string.Join(",", favorites));
        }
    }
}
