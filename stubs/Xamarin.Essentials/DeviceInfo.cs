// Stand-in for Xamarin.Essentials.DeviceInfo / DevicePlatform (the served package throws off a
// phone): the platform is the one the running Xamarin.Forms platform reports, else Unknown.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform
        {
            get
            {
                try
                {
                    return new DevicePlatform(Device.RuntimePlatform);
                }
                catch (InvalidOperationException)
                {
                    // Xamarin.Forms has not been initialised yet.
                    return DevicePlatform.Unknown;
                }
            }
        }
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        internal DevicePlatform(string name)
        {
            this.name = string.IsNullOrEmpty(name) ? "Unknown" : name;
        }

        /// <summary>
        /// Only Android, iOS and Unknown are defined here. Xamarin.Essentials also has named values
        /// for other platforms such as UWP, macOS and Tizen, so code that compares against those
        /// would not compile with this stub.
        /// </summary>
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public bool Equals(DevicePlatform other)
        {
            return string.Equals(ToString(), other.ToString(), StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return obj is DevicePlatform other && Equals(other);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return name ?? "Unknown";
        }

        public static bool operator ==(DevicePlatform left, DevicePlatform right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DevicePlatform left, DevicePlatform right)
        {
            return !left.Equals(right);
        }
    }
}
