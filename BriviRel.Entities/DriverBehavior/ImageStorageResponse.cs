using System.Collections.Generic;
using BriviRel.Entities.Enums;

namespace BriviRel.Entities
{
    /// <summary>The AI camera's behaviour images of a vehicle.</summary>
    public class ImageStorageResponse
    {
        public string Vehicle { get; set; }

        public List<VehicleImage> Images { get; set; } = new List<VehicleImage>();
    }

    /// <summary>An image the AI camera took of a behaviour: when (Unix seconds), where, whom, what it saw.</summary>
    public class VehicleImage
    {
        public string Image { get; set; }

        public long Time { get; set; }

        public string Vehicle { get; set; }

        public string DriverName { get; set; }

        public string Address { get; set; }

        public int Speed { get; set; }

        public int Channel { get; set; }

        /// <summary>The camera channel's name, from the vehicle's channels.</summary>
        public string ChannelName { get; set; }

        public int HeartRate { get; set; }

        /// <summary>1: the driver's face was recognised.</summary>
        public int FdResult { get; set; }

        public List<VehicleImageData> Data { get; set; } = new List<VehicleImageData>();
    }

    public class VehicleImageData
    {
        public AICAMEventType Type { get; set; }
    }
}
