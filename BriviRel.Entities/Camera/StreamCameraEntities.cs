using System.Collections.Generic;
using System.ComponentModel;

namespace BriviRel.Entities
{
    /// <summary>The state of a camera channel in the lists that pick channels to watch.</summary>
    public enum CameraChannelStatus
    {
        Offline = 0,
        Online = 1,
        Disconnected = 2,
        STARTED = 3
    }

    /// <summary>The state of a channel of a vehicle's camera.</summary>
    public enum ChannelCameraStatus
    {
        Offline = 0,
        Online = 1,
        Error = 2
    }

    /// <summary>Asks the camera server for the channels of the vehicles.</summary>
    public class VehicleListChannelRequest
    {
        public List<string> ListVehiclePlate { get; set; }

        public int XNCode { get; set; }

        public int LanguageID { get; set; }

        public int AppID { get; set; }
    }

    /// <summary>A vehicle's camera channels: all of them, and the numbers its package covers.</summary>
    public class VehicleListChannelResponse
    {
        public long VehicleId { get; set; }

        public string VehiclePlate { get; set; }

        public string PrivateCode { get; set; }

        public List<int> Channels { get; set; } = new List<int>();

        public List<VehicleChannelResponse> VehicleChannels { get; set; } = new List<VehicleChannelResponse>();
    }

    /// <summary>One channel of a vehicle's camera, turned on or off in the pickers.</summary>
    public class VehicleChannelResponse : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public long VehicleId { get; set; }

        public int Channel { get; set; }

        public string ChannelName { get; set; }

        private CameraChannelStatus channelStatus;
        public CameraChannelStatus ChannelStatus
        {
            get => channelStatus;
            set
            {
                if (channelStatus != value)
                {
                    channelStatus = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ChannelStatus)));
                }
            }
        }
    }

    /// <summary>Starts (or keeps going, as a ping) a channel's live stream for Duration seconds.</summary>
    public class CameraStartRequest
    {
        public int Channel { get; set; }

        public int Duration { get; set; }

        public string VehicleName { get; set; }

        public int CustomerID { get; set; }

        public int Source { get; set; }

        public string User { get; set; }

        public string SessionID { get; set; }
    }

    /// <summary>Stops the streams a user's session opened on a vehicle (Channel 15: all of them).</summary>
    public class CameraStopRequest
    {
        public int Channel { get; set; }

        public string VehicleName { get; set; }

        public int CustomerID { get; set; }

        public int Source { get; set; }

        public string User { get; set; }

        public string SessionID { get; set; }
    }

    /// <summary>A started stream: its link, or the users replaying the device that keep it from starting.</summary>
    public class StreamStart
    {
        public int Channel { get; set; }

        public string Link { get; set; }

        public int Audio { get; set; }

        public List<PlaybackUserRequest> PlaybackRequests { get; set; }
    }

    /// <summary>A user watching or replaying a device.</summary>
    public class PlaybackUserRequest
    {
        public string User { get; set; }

        public string Session { get; set; }

        public int Channel { get; set; }

        public int Source { get; set; }
    }

    /// <summary>A user watching a vehicle's camera live, as the camera server lists them.</summary>
    public class StreamUserRequest
    {
        public string User { get; set; }

        public string Session { get; set; }

        public int Channel { get; set; }
    }

    /// <summary>Asks for the devices whose vehicles are named in ConditionValues (ConditionType 2).</summary>
    public class StreamDeviceRequest
    {
        public int ConditionType { get; set; }

        public List<string> ConditionValues { get; set; }

        public int Source { get; set; }

        public string User { get; set; }

        public string SessionID { get; set; }
    }

    /// <summary>A camera device: its channels, its network signal and its kind.</summary>
    public class StreamDevice
    {
        public string VehicleName { get; set; }

        public List<int> Channels { get; set; }

        public int Net { get; set; }

        public int DKind { get; set; }
    }
}
