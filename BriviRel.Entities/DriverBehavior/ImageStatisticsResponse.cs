using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>The AI camera's behaviour counts: per day (yyyyMMdd), per vehicle (plate).</summary>
    public class ImageStatisticsResponse
    {
        public List<ImageStatisticsDay> Days { get; set; } = new List<ImageStatisticsDay>();
    }

    public class ImageStatisticsDay
    {
        public string Day { get; set; }

        public List<ImageStatisticsVehicle> Vehicles { get; set; } = new List<ImageStatisticsVehicle>();
    }

    public class ImageStatisticsVehicle
    {
        public string Vehicle { get; set; }

        public BehaviorStatistics Behavior { get; set; } = new BehaviorStatistics();
    }

    /// <summary>How many times each behaviour was seen.</summary>
    public class BehaviorStatistics
    {
        public int Drowsy { get; set; }

        public int Mobile { get; set; }

        public int Distraction { get; set; }

        public int Smoke { get; set; }
    }
}
