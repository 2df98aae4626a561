using System.Collections.Generic;
using BriviRel.Entities.Enums;

namespace BriviRel.Entities.RequestEntity
{
    /// <summary>The AI camera's behaviour counts asked for: a period (Unix seconds), a behaviour (0: any), a speed range, vehicles and drivers (none: all).</summary>
    public class ImageStatisticsRequest
    {
        public int CustomerId { get; set; }

        public List<string> Drivers { get; set; }

        public long StartTime { get; set; }

        public long EndTime { get; set; }

        public AICAMEventType EventType { get; set; }

        public int? SpeedFrom { get; set; }

        public int? SpeedTo { get; set; }

        public List<string> Vehicles { get; set; }
    }
}
