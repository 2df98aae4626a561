using System.Collections.Generic;
using BriviRel.Entities;

namespace BriviRel.Core
{
    /// <summary>The state of the running session, kept in memory only.</summary>
    public static class StaticSettings
    {
        public static string SystemName { get; set; }

        /// <summary>The signed-in user.</summary>
        public static LoginResponse User { get; set; }

        /// <summary>This run of the app, as the camera server tells apart the sessions of one user.</summary>
        public static string SessionID { get; set; } = System.Guid.NewGuid().ToString();

        /// <summary>The home menu of the user, asked of the server once per session.</summary>
        public static List<HomeMenuItemViewModel> ListMenu { get; set; } = new List<HomeMenuItemViewModel>();

        /// <summary>Forgets the session, at sign-out.</summary>
        public static void ClearStaticSettings()
        {
            User = null;
            ListMenu = new List<HomeMenuItemViewModel>();
            ListVehicleOnline = null;
            ListBACameraPackage = null;
            ListMelleVioPackage = null;
        }
        /// <summary>The vehicles the user sees online in the current company.</summary>
        public static List<VehicleOnline> ListVehicleOnline { get; set; }

        /// <summary>The companies the last company lookup found.</summary>
        public static List<Company> ListCompany { get; set; }

        /// <summary>The service packages of the company's vehicles; none known means every vehicle is shown on the map.</summary>
        public static List<PackageMelleVioDataCompact> ListMelleVioPackage { get; set; }
        /// <summary>The camera packages of the company's vehicles with a camera (plates ending "_C").</summary>
        public static List<PackageBACameraDataCompact> ListBACameraPackage { get; set; }
    }
}
