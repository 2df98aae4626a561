// Stand-in of the camera server: the channels of the vehicles' cameras (camera-seed.json), the live
// streams the users start, keep going (ping) and stop, kept in the store, and the clip each stream's
// link plays: a short raw video (YUV4MPEG2) the server makes itself, one shade per channel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    /// <summary>api/camera/* (but the packages, in VehicleOnlineRoutes).</summary>
    public static class CameraRoutes
    {
        public record VehicleListChannelRequest(List<string> ListVehiclePlate, int XNCode, int LanguageID, int AppID);

        public record CameraStartRequest(int Channel, int Duration, string VehicleName, int CustomerID, int Source, string User, string SessionID);

        public record StreamDeviceRequest(int ConditionType, List<string> ConditionValues, int Source, string User, string SessionID);

        public static void Map(WebApplication app, VehicleManagementStore vehicles, CameraStore store)
        {
            app.MapPost("/api/camera/channels", (VehicleListChannelRequest request) =>
            {
                lock (store)
                {
                    return (request.ListVehiclePlate ?? new List<string>())
                        .Select(plate => FindCamera(vehicles, store, plate))
                        .Where(x => x.Camera != null)
                        .Select(x => new
                        {
                            x.Vehicle.VehicleId,
                            x.Vehicle.VehiclePlate,
                            x.Vehicle.PrivateCode,
                            x.Camera.Channels,
                            VehicleChannels = x.Camera.VehicleChannels.Select(c => new { VehicleId = x.Vehicle.VehicleId, c.Channel, c.ChannelName, c.ChannelStatus })
                        })
                        .ToList();
                }
            });

            // A channel of a vehicle with a camera starts for Duration seconds: its link is the clip below.
            app.MapPost("/api/camera/stream/start", (CameraStartRequest request, HttpContext context) =>
            {
                lock (store)
                {
                    var (vehicle, camera) = FindCamera(vehicles, store, request.VehicleName);
                    if (camera == null || !camera.Channels.Contains(request.Channel)
                        || camera.VehicleChannels.Any(c => c.Channel == request.Channel && c.ChannelStatus == 2))
                    {
                        return new { Data = (List<object>)null, StatusCode = 404 };
                    }
                    store.Streams.RemoveAll(x => x.VehiclePlate == vehicle.VehiclePlate && x.Channel == request.Channel && x.User == request.User && x.Session == request.SessionID);
                    store.Streams.Add(new CameraStream
                    {
                        VehiclePlate = vehicle.VehiclePlate,
                        Channel = request.Channel,
                        User = request.User,
                        Session = request.SessionID,
                        Until = DateTime.Now.AddSeconds(request.Duration)
                    });
                    var link = $"{context.Request.Scheme}://{context.Request.Host}/api/camera/clip/{vehicle.VehicleId}/{request.Channel}.y4m";
                    return new { Data = new List<object> { new { request.Channel, Link = link, Audio = 0 } }, StatusCode = 200 };
                }
            });

            app.MapPost("/api/camera/stream/ping", (CameraStartRequest request) =>
            {
                lock (store)
                {
                    var stream = store.Streams.FirstOrDefault(x => x.VehiclePlate == request.VehicleName && x.Channel == request.Channel && x.User == request.User && x.Session == request.SessionID);
                    if (stream == null)
                    {
                        return false;
                    }
                    stream.Until = DateTime.Now.AddSeconds(request.Duration);
                    return true;
                }
            });

            // Channel 15 stops every channel the session opened on the vehicle.
            app.MapPost("/api/camera/stream/stop", (CameraStartRequest request) =>
            {
                lock (store)
                {
                    return store.Streams.RemoveAll(x => x.VehiclePlate == request.VehicleName && x.User == request.User && x.Session == request.SessionID
                        && (request.Channel == 15 || x.Channel == request.Channel)) > 0;
                }
            });

            // The users watching a vehicle's streams now.
            app.MapGet("/api/camera/stream/viewers", (string vehiclePlate) =>
            {
                lock (store)
                {
                    return store.Streams.Where(x => x.VehiclePlate == vehiclePlate && x.Until > DateTime.Now)
                        .Select(x => new { x.User, x.Session, x.Channel }).ToList();
                }
            });

            app.MapPost("/api/camera/device", (StreamDeviceRequest request) =>
            {
                lock (store)
                {
                    var (vehicle, camera) = FindCamera(vehicles, store, request.ConditionValues?.FirstOrDefault());
                    return camera == null ? Results.Json<object>(null)
                        : Results.Json(new { VehicleName = vehicle.VehiclePlate, camera.Channels, Net = 13, DKind = 1 });
                }
            });

            app.MapGet("/api/camera/clip/{vehicleId}/{channel}.y4m", (long vehicleId, int channel) =>
                Results.Bytes(Clip(channel), "video/x-yuv4mpeg"));
        }

        private static (TrackedVehicle Vehicle, CameraChannels Camera) FindCamera(VehicleManagementStore vehicles, CameraStore store, string plate)
        {
            TrackedVehicle vehicle;
            lock (vehicles)
            {
                vehicle = vehicles.Vehicles.FirstOrDefault(x => x.IsVideoCam && x.VehiclePlate == plate);
            }
            return (vehicle, vehicle == null ? null : store.Cameras.FirstOrDefault(x => x.VehicleId == vehicle.VehicleId));
        }

        /// <summary>Two seconds of 64x48 raw video at 25 frames a second, growing lighter, its shade by the channel.</summary>
        private static byte[] Clip(int channel)
        {
            const int width = 64, height = 48, frames = 50;
            using var clip = new MemoryStream();
            var header = Encoding.ASCII.GetBytes($"YUV4MPEG2 W{width} H{height} F25:1 Ip A1:1 C420jpeg\n");
            clip.Write(header);
            var frame = Encoding.ASCII.GetBytes("FRAME\n");
            for (var i = 0; i < frames; i++)
            {
                clip.Write(frame);
                clip.Write(Enumerable.Repeat((byte)(16 + i * 4), width * height).ToArray());
                clip.Write(Enumerable.Repeat((byte)(channel * 28 % 256), width * height / 2).ToArray());
            }
            return clip.ToArray();
        }
    }

    /// <summary>The camera server's store: the cameras' channels and the streams started.</summary>
    public class CameraStore
    {
        public List<CameraChannels> Cameras { get; set; } = new List<CameraChannels>();

        public List<CameraStream> Streams { get; set; } = new List<CameraStream>();

        public static CameraStore Load()
        {
            using var stream = typeof(CameraStore).Assembly.GetManifestResourceStream("ApiServer.camera-seed.json");
            return JsonSerializer.Deserialize<CameraStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
        }
    }

    public class CameraChannels
    {
        public long VehicleId { get; set; }

        public List<int> Channels { get; set; } = new List<int>();

        public List<CameraChannel> VehicleChannels { get; set; } = new List<CameraChannel>();
    }

    public class CameraChannel
    {
        public int Channel { get; set; }

        public string ChannelName { get; set; }

        /// <summary>0: off, 2: disconnected.</summary>
        public int ChannelStatus { get; set; }
    }

    /// <summary>A live stream a user's session keeps going until Until.</summary>
    public class CameraStream
    {
        public string VehiclePlate { get; set; }

        public int Channel { get; set; }

        public string User { get; set; }

        public string Session { get; set; }

        public DateTime Until { get; set; }
    }
}
