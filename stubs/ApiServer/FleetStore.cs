// Stand-in of the fleet server: its data, in memory, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace ApiServer
{
    /// <summary>The server's data; routes lock it while they read or change it.</summary>
    public class FleetStore
    {
        public List<Company> Companies { get; set; } = new List<Company>();

        public List<User> Users { get; set; } = new List<User>();

        public List<MenuItem> MenuItems { get; set; } = new List<MenuItem>();

        public List<AlertType> AlertTypes { get; set; } = new List<AlertType>();

        public List<Alert> Alerts { get; set; } = new List<Alert>();

        public List<AlertUserConfig> AlertUserConfigs { get; set; } = new List<AlertUserConfig>();

        /// <summary>Named places, for the address of a point.</summary>
        public List<Place> Places { get; set; } = new List<Place>();

        /// <summary>A store holding the seed data.</summary>
        public static FleetStore Load()
        {
            using var stream = typeof(FleetStore).Assembly.GetManifestResourceStream("ApiServer.seed.json");
            var store = JsonSerializer.Deserialize<FleetStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            foreach (var user in store.Users)
            {
                user.PasswordDate = DateTime.Now.AddDays(-user.PasswordAgeDays);
            }
            foreach (var alert in store.Alerts)
            {
                alert.StartTime = DateTime.Now.AddMinutes(-alert.MinutesAgo);
            }
            return store;
        }

        /// <summary>The address of the nearest named place within 5 km, else the point's coordinates.</summary>
        public string AddressAt(double lat, double lng)
        {
            // Degrees to km: about 111 km a degree of latitude; a degree of longitude shrinks with cos(lat).
            double Distance(Place x) => Math.Sqrt(Math.Pow((x.Lat - lat) * 111, 2) + Math.Pow((x.Lng - lng) * 111 * Math.Cos(lat * Math.PI / 180), 2));
            var nearest = Places.OrderBy(Distance).FirstOrDefault();
            return nearest != null && Distance(nearest) <= 5 ? nearest.Address : FormattableString.Invariant($"{lat:0.#####}, {lng:0.#####}");
        }

        public User FindUser(string userName)
        {
            return Users.FirstOrDefault(x => string.Equals(x.UserName, userName?.Trim(), StringComparison.OrdinalIgnoreCase));
        }
    }

    public class Company
    {
        public int CompanyId { get; set; }

        public string Name { get; set; }

        public int XnCode { get; set; }

        public int CompanyType { get; set; }

        /// <summary>1: the company asks for strong passwords.</summary>
        public int ValidateStrength { get; set; }

        /// <summary>The company above it; its users may switch to it.</summary>
        public int ParentCompanyId { get; set; }
    }

    public class User
    {
        public Guid UserId { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string FullName { get; set; }

        public string PhoneNumber { get; set; }

        public int CompanyId { get; set; }

        public int UserType { get; set; }

        /// <summary>The addresses the user may sign in from; empty: any.</summary>
        public List<string> AllowedIps { get; set; } = new List<string>();

        /// <summary>How old the seeded password is; sets PasswordDate at start.</summary>
        public int PasswordAgeDays { get; set; }

        public DateTime PasswordDate { get; set; }

        /// <summary>The user chose to keep a weak password.</summary>
        public bool KeepWeakPassword { get; set; }

        public List<int> Permissions { get; set; } = new List<int>();

        public string FirebaseToken { get; set; }
    }

    public class MenuItem
    {
        public int MenuItemId { get; set; }

        public string MenuKey { get; set; }

        /// <summary>The apps that list the item.</summary>
        public List<int> AppIds { get; set; } = new List<int>();

        /// <summary>The item's name by language ("vi", "en").</summary>
        public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();

        public string IconMobile { get; set; }

        public bool IsOther { get; set; }

        public bool IsFavorited { get; set; }
    }
}
