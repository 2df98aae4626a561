// Stand-in of the camera server: the recordings kept on the vehicles' cameras (seeded from
// playback-seed.json) and the spans uploaded from them to the cloud, answered by vehicle, channel
// and time; an uploaded span is served as a short clip that the server makes itself, and the
// images the cameras took as small bitmaps it makes too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    /// <summary>api/camera/chart, playback, playback/start, stop and clip, hotspot, hotspot/on, upload, cloud, cloud/clip, image/list, image.</summary>
    public static class PlaybackRoutes
    {
        public class Span
        {
            public int Id { get; set; }

            public int Channel { get; set; }

            public int DaysAgo { get; set; }

            public string Start { get; set; }

            public string End { get; set; }

            public DateTime StartTime { get; set; }

            public DateTime EndTime { get; set; }

            public int Status { get; set; } = 2;
        }

        public class Camera
        {
            public long VehicleId { get; set; }

            public int Channels { get; set; }

            public string WifiName { get; set; }

            public string WifiPassword { get; set; }

            public bool IsHotspotOn { get; set; }

            public List<Span> Recordings { get; set; } = new List<Span>();

            public List<Span> Uploads { get; set; } = new List<Span>();

            public List<Capture> Images { get; set; } = new List<Capture>();
        }

        /// <summary>A time the camera took an image on each of its channels.</summary>
        public class Capture
        {
            public int DaysAgo { get; set; }

            public string At { get; set; }

            public DateTime Time { get; set; }

            public double Lat { get; set; }

            public double Lng { get; set; }

            public int Speed { get; set; }
        }

        private class CameraSeed
        {
            public List<Camera> Cameras { get; set; } = new List<Camera>();
        }

        public record ChartRequest(int CustomerId, string VehicleNames, DateTime Date, int LanguageID);

        public record PlaybackRequest(string VehiclePlate, int Channel, int CompanyID, DateTime FromDate, DateTime ToDate, int LanguageID);

        public record DeviceRequest(int ConditionType, List<string> ConditionValues);

        public record ImageRequest(int CompanyID, string VehiclePlate, DateTime FromDate, DateTime ToDate, int LanguageID);

        public record PlaybackStartRequest(int Channel, DateTime StartTime, DateTime EndTime, string VehicleName, string User, string SessionID);

        public record UploadRequest(DateTime FromDate, DateTime ToDate, int Channel, string VehiclePlate);

        /// <summary>The seeded cameras, their spans on the days counted back from today.</summary>
        public static List<Camera> Load()
        {
            using var stream = typeof(PlaybackRoutes).Assembly.GetManifestResourceStream("ApiServer.playback-seed.json");
            var seed = JsonSerializer.Deserialize<CameraSeed>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            var id = 0;
            foreach (var span in seed.Cameras.SelectMany(x => x.Recordings.Concat(x.Uploads)))
            {
                span.Id = ++id;
                span.StartTime = DateTime.Today.AddDays(-span.DaysAgo).Add(TimeSpan.Parse(span.Start));
                span.EndTime = DateTime.Today.AddDays(-span.DaysAgo).Add(TimeSpan.Parse(span.End));
            }
            foreach (var capture in seed.Cameras.SelectMany(x => x.Images))
            {
                capture.Time = DateTime.Today.AddDays(-capture.DaysAgo).Add(TimeSpan.Parse(capture.At));
            }
            return seed.Cameras;
        }

        public static void Map(WebApplication app, VehicleManagementStore store, List<Camera> cameras, CameraStore live)
        {
            var nextId = cameras.SelectMany(x => x.Recordings.Concat(x.Uploads)).Select(x => x.Id).DefaultIfEmpty().Max();

            // The camera's vehicle, by its plate with or without the camera's "_C", or by its private code.
            (TrackedVehicle Vehicle, Camera Camera) Find(string plate)
            {
                plate = plate?.Trim() ?? string.Empty;
                if (plate.EndsWith("_C"))
                {
                    plate = plate.Substring(0, plate.Length - 2);
                }
                var vehicle = store.Vehicles.FirstOrDefault(x => (x.VehiclePlate == plate || x.PrivateCode == plate) && x.IsVideoCam);
                return (vehicle, vehicle == null ? null : cameras.FirstOrDefault(x => x.VehicleId == vehicle.VehicleId));
            }

            string ChannelName(int channel, int languageId) => (languageId == 1 ? "Kênh " : "Channel ") + channel;

            object Times(IEnumerable<Span> spans, int languageId) => spans.Select(x => new { x.Channel, ChannelName = ChannelName(x.Channel, languageId), x.StartTime, x.EndTime }).ToList();

            // A row per asked plate or private code with a camera (named by its plate): its recordings of the day on the device and on the cloud.
            app.MapPost("/api/camera/chart", (ChartRequest request) =>
            {
                lock (store)
                {
                    return (request.VehicleNames ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries)
                        .Select(plate => (plate, found: Find(plate)))
                        .Where(x => x.found.Camera != null)
                        .Select(x => new
                        {
                            VehiclePlate = x.plate == x.found.Vehicle.PrivateCode ? x.found.Vehicle.VehiclePlate : x.plate,
                            DeviceTimes = Times(x.found.Camera.Recordings.Where(r => r.StartTime.Date == request.Date.Date), request.LanguageID),
                            CloudTimes = Times(x.found.Camera.Uploads.Where(r => r.StartTime.Date == request.Date.Date && r.Status == 2), request.LanguageID)
                        }).ToList();
                }
            });

            // The recordings on the device that overlap the span, of the channel (0: all), oldest first.
            app.MapPost("/api/camera/playback", (PlaybackRequest request) =>
            {
                lock (store)
                {
                    var camera = Find(request.VehiclePlate).Camera;
                    return (camera?.Recordings ?? new List<Span>())
                        .Where(x => (request.Channel == 0 || x.Channel == request.Channel) && x.StartTime < request.ToDate && x.EndTime > request.FromDate)
                        .OrderBy(x => x.StartTime).ThenBy(x => x.Channel)
                        .Select(x => new { x.Channel, ChannelName = ChannelName(x.Channel, request.LanguageID), x.StartTime, x.EndTime })
                        .ToList();
                }
            });

            // The Wi-Fi of the first plate's camera (ConditionType 2); no content when there is none.
            IResult Hotspot(DeviceRequest request, bool turnOn)
            {
                lock (store)
                {
                    var camera = Find(request.ConditionValues?.FirstOrDefault()).Camera;
                    if (camera == null)
                    {
                        return Results.NoContent();
                    }
                    camera.IsHotspotOn |= turnOn;
                    return Results.Json(new { camera.WifiName, camera.WifiPassword, camera.IsHotspotOn });
                }
            }

            app.MapPost("/api/camera/hotspot", (DeviceRequest request) => Hotspot(request, false));

            // The camera opens its Wi-Fi, through which its recordings are exported.
            app.MapPost("/api/camera/hotspot/on", (DeviceRequest request) => Hotspot(request, true));

            // The device uploads the span to the cloud: kept as one of the videos, served as a clip.
            app.MapPost("/api/camera/upload", (UploadRequest request) =>
            {
                lock (store)
                {
                    var (vehicle, camera) = Find(request.VehiclePlate);
                    if (camera == null || request.Channel < 1 || request.Channel > camera.Channels || request.FromDate >= request.ToDate)
                    {
                        return Results.BadRequest();
                    }
                    var span = new Span { Id = ++nextId, Channel = request.Channel, StartTime = request.FromDate, EndTime = request.ToDate };
                    camera.Uploads.Add(span);
                    return Results.Json(Video(vehicle, span, 1));
                }
            });

            // The videos uploaded from the vehicle's camera (all cameras of the company when no plate) overlapping the span.
            app.MapPost("/api/camera/cloud", (PlaybackRequest request) =>
            {
                lock (store)
                {
                    return store.Vehicles.Where(x => x.IsVideoCam && x.CompanyId == request.CompanyID && (string.IsNullOrEmpty(request.VehiclePlate) || x == Find(request.VehiclePlate).Vehicle))
                        .SelectMany(v => (cameras.FirstOrDefault(c => c.VehicleId == v.VehicleId)?.Uploads ?? new List<Span>())
                            .Where(x => (request.Channel == 0 || x.Channel == request.Channel) && x.StartTime < request.ToDate && x.EndTime > request.FromDate)
                            .Select(x => Video(v, x, request.LanguageID)))
                        .OrderByDescending(x => x.StartTime).ToList();
                }
            });

            // The images of the company's vehicle in the span, newest first: one per channel at each capture.
            app.MapPost("/api/camera/image/list", (ImageRequest request, HttpContext context) =>
            {
                lock (store)
                {
                    var (vehicle, camera) = Find(request.VehiclePlate);
                    if (camera == null || vehicle.CompanyId != request.CompanyID)
                    {
                        return new List<object>();
                    }
                    return camera.Images.Select((capture, index) => (capture, index))
                        .Where(x => x.capture.Time >= request.FromDate && x.capture.Time <= request.ToDate)
                        .OrderByDescending(x => x.capture.Time)
                        .SelectMany(x => Enumerable.Range(1, camera.Channels).Select(channel => (object)new
                        {
                            Url = $"{context.Request.Scheme}://{context.Request.Host}/api/camera/image/{vehicle.VehicleId}/{x.index}/{channel}.bmp",
                            vehicle.VehiclePlate,
                            vehicle.PrivateCode,
                            Channel = channel,
                            ChannelName = ChannelName(channel, request.LanguageID),
                            x.capture.Time,
                            x.capture.Lat,
                            x.capture.Lng,
                            x.capture.Speed
                        })).ToList();
                }
            });

            // An image: a small bitmap of one colour per channel, lighter for a later capture.
            app.MapGet("/api/camera/image/{vehicleId:long}/{index:int}/{channel:int}.bmp", (long vehicleId, int index, int channel) =>
            {
                var camera = cameras.FirstOrDefault(x => x.VehicleId == vehicleId);
                if (camera == null || index < 0 || index >= camera.Images.Count || channel < 1 || channel > camera.Channels)
                {
                    return Results.NotFound();
                }
                const int width = 32, height = 24;
                var bitmap = new List<byte>();
                void Int(int value) => bitmap.AddRange(BitConverter.GetBytes(value));
                bitmap.AddRange(Encoding.ASCII.GetBytes("BM"));
                Int(54 + width * height * 3); Int(0); Int(54);
                Int(40); Int(width); Int(height);
                bitmap.AddRange(BitConverter.GetBytes((short)1)); bitmap.AddRange(BitConverter.GetBytes((short)24));
                Int(0); Int(width * height * 3); Int(2835); Int(2835); Int(0); Int(0);
                for (var pixel = 0; pixel < width * height; pixel++)
                {
                    bitmap.Add((byte)(channel * 60 % 256));
                    bitmap.Add((byte)(100 + index * 40 % 156));
                    bitmap.Add((byte)(200 - channel * 30 % 200));
                }
                return Results.File(bitmap.ToArray(), "image/bmp");
            });

            // The device replays the span of a channel's recording: the link of its clip; no data when no recording holds the span;
            // status 107 with the users watching it live while the device streams.
            app.MapPost("/api/camera/playback/start", (PlaybackStartRequest request, HttpContext context) =>
            {
                lock (store)
                {
                    var (vehicle, camera) = Find(request.VehicleName);
                    List<CameraStream> watching;
                    lock (live)
                    {
                        watching = live.Streams.Where(x => x.VehiclePlate == vehicle?.VehiclePlate && x.Until > DateTime.Now).ToList();
                    }
                    if (watching.Count > 0)
                    {
                        return new { Data = new List<object> { new { StreamingRequests = watching.Select(x => new { x.User, x.Session, x.Channel }) } }, StatusCode = 107 };
                    }
                    var recording = camera?.Recordings.FirstOrDefault(x => x.Channel == request.Channel && x.StartTime <= request.StartTime && x.EndTime >= request.EndTime);
                    if (recording == null)
                    {
                        return new { Data = (List<object>)null, StatusCode = 404 };
                    }
                    var link = $"{context.Request.Scheme}://{context.Request.Host}/api/camera/playback/clip/{recording.Id}.y4m";
                    return new { Data = new List<object> { new { request.Channel, Link = link, Audio = 0 } }, StatusCode = 200 };
                }
            });

            app.MapPost("/api/camera/playback/stop", () => true);

            app.MapGet("/api/camera/playback/clip/{id:int}.y4m", (int id) =>
            {
                Span span;
                lock (store)
                {
                    span = cameras.SelectMany(x => x.Recordings).FirstOrDefault(x => x.Id == id);
                }
                return span == null ? Results.NotFound() : Results.File(Clip(span), "video/x-yuv4mpeg", $"recording-{id}.y4m");
            });

            // The clip of an uploaded span.
            app.MapGet("/api/camera/cloud/clip/{id:int}.y4m", (int id) =>
            {
                Span span;
                lock (store)
                {
                    span = cameras.SelectMany(x => x.Uploads).FirstOrDefault(x => x.Id == id && x.Status == 2);
                }
                if (span == null)
                {
                    return Results.NotFound();
                }
                return Results.File(Clip(span), "video/x-yuv4mpeg", $"clip-{id}.y4m");
            });
        }

        /// <summary>A clip of a span: a YUV4MPEG2 stream of grey frames, one second for each minute of the span (at most 5).</summary>
        private static byte[] Clip(Span span)
        {
            var seconds = Math.Clamp((int)(span.EndTime - span.StartTime).TotalMinutes, 1, 5);
            const int width = 32, height = 32, fps = 10;
            var clip = new List<byte>(Encoding.ASCII.GetBytes($"YUV4MPEG2 W{width} H{height} F{fps}:1 Ip A1:1 C420jpeg\n"));
            for (var frame = 0; frame < seconds * fps; frame++)
            {
                clip.AddRange(Encoding.ASCII.GetBytes("FRAME\n"));
                clip.AddRange(Enumerable.Repeat((byte)(16 + frame * 4 % 200), width * height));
                clip.AddRange(Enumerable.Repeat((byte)128, width * height / 2));
            }
            return clip.ToArray();
        }

        /// <summary>An upload as the app lists it; the server has it uploaded as soon as it is asked.</summary>
        private static CameraVideo Video(TrackedVehicle vehicle, Span span, int languageId)
        {
            span.Status = 2;
            return new CameraVideo
            {
                Id = span.Id,
                VehicleName = vehicle.PrivateCode,
                Channel = span.Channel,
                ChannelName = (languageId == 1 ? "Kênh " : "Channel ") + span.Channel,
                StartTime = span.StartTime,
                EndTime = span.EndTime,
                Status = span.Status,
                Link = $"api/camera/cloud/clip/{span.Id}.y4m"
            };
        }

        public class CameraVideo
        {
            public int Id { get; set; }

            public string VehicleName { get; set; }

            public int Channel { get; set; }

            public string ChannelName { get; set; }

            public DateTime StartTime { get; set; }

            public DateTime EndTime { get; set; }

            public int Status { get; set; }

            public string Link { get; set; }
        }
    }
}
