// Stand-in for Xamarin.Essentials.DeviceDisplay / DisplayInfo / DisplayOrientation (the served
// package throws off a phone): the main display is the screen the Xamarin.Forms platform reports.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                try
                {
                    var info = Device.Info;
                    return new DisplayInfo(info.PixelScreenSize.Height, info.ScalingFactor);
                }
                catch (InvalidOperationException)
                {
                    // Xamarin.Forms has not been initialised yet: no screen is known.
                    return new DisplayInfo(0, 1);
                }
            }
        }
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double height, double density)
        {
            Height = height;
            Density = density;
        }

        public double Height { get; }

        public double Density { get; }
    }

    public enum DisplayOrientation
    {
        Unknown,
        Portrait,
        Landscape
    }
}
