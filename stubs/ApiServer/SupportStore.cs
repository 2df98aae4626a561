// Stand-in of the fleet server: what customer support keeps (the categories and their guidance,
// the issues the users opened, their history and ratings), seeded from support-seed.json.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace ApiServer
{
    /// <summary>The support data; routes lock it while they read or change it.</summary>
    public class SupportStore
    {
        /// <summary>The groups of each vehicle (by vehicle id), for the issues a request opens.</summary>
        public Dictionary<string, List<int>> VehicleGroups { get; set; } = new Dictionary<string, List<int>>();

        public List<SupportCategory> Categories { get; set; } = new List<SupportCategory>();

        public List<SupportQuestion> Details { get; set; } = new List<SupportQuestion>();

        /// <summary>The issues opened, with what each support request posted.</summary>
        public List<SupportIssue> Issues { get; set; } = new List<SupportIssue>();

        /// <summary>A store holding the seed data, its times counted back from now.</summary>
        public static SupportStore Load()
        {
            using var stream = typeof(SupportStore).Assembly.GetManifestResourceStream("ApiServer.support-seed.json");
            var store = JsonSerializer.Deserialize<SupportStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            foreach (var issue in store.Issues)
            {
                issue.DateRequest = DateTime.Now.AddDays(-issue.DaysAgo);
                issue.DueDate = issue.DueInDays.HasValue ? DateTime.Now.AddDays(issue.DueInDays.Value) : null;
                foreach (var change in issue.History)
                {
                    change.Date = DateTime.Now.AddDays(-change.DaysAgo).AddMinutes(issue.History.IndexOf(change));
                }
            }
            return store;
        }
    }

    public class SupportCategory
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public int OrderNo { get; set; }

        /// <summary>The name by language ("vi", "en").</summary>
        public Dictionary<string, string> Names { get; set; }

        public string IconCode { get; set; }

        public bool IsChangePlate { get; set; }

        public bool IsLockVehicle { get; set; }
    }

    public class SupportQuestion
    {
        public int Id { get; set; }

        public int CategoryId { get; set; }

        public int OrderNo { get; set; }

        public Dictionary<string, string> Names { get; set; }

        /// <summary>The answers offered, by language.</summary>
        public Dictionary<string, List<string>> Options { get; set; }

        public Dictionary<string, string> Guides { get; set; }
    }

    public class SupportIssue
    {
        public Guid Id { get; set; }

        public Guid UserId { get; set; }

        public string CategoryCode { get; set; }

        public long VehicleId { get; set; }

        public string VehiclePlate { get; set; }

        public string VehiclePlateReplace { get; set; }

        public List<int> VehicleGroupIds { get; set; } = new List<int>();

        public string Content { get; set; }

        public string FullName { get; set; }

        public string MobileNumber { get; set; }

        public List<string> Images { get; set; } = new List<string>();

        /// <summary>1 new (waiting), 2 in progress, 3 closed.</summary>
        public int Status { get; set; }

        public bool Deleted { get; set; }

        public int DaysAgo { get; set; }

        public int? DueInDays { get; set; }

        public DateTime DateRequest { get; set; }

        public DateTime? DueDate { get; set; }

        public List<SupportIssueChange> History { get; set; } = new List<SupportIssueChange>();

        public SupportReview Review { get; set; }
    }

    public class SupportIssueChange
    {
        public int Status { get; set; }

        public int DaysAgo { get; set; }

        public DateTime Date { get; set; }
    }

    public class SupportReview
    {
        public Guid Id { get; set; }

        public short RatingPoint { get; set; }

        public string Feedback { get; set; }

        public int AppId { get; set; }
    }
}
