/*
 * Keeps a page's orientation from the sizes it is given. The constructor sets the first one, and
 * each later OnSizeAllocated call raises OnOrientationChanged only when the orientation really
 * turns.
 */
using System;
using Xamarin.Essentials;

namespace BriviRel.Core.Helpers
{
    /// <summary>A page's orientation, worked out from the size it is given: wider than high is landscape.</summary>
    public class OrientationAware
    {
        public OrientationAware(double width, double height)
        {
            Orientation = ToOrientation(width, height);
        }

        public DisplayOrientation Orientation { get; private set; }

        /// <summary>Raised when a new size turns the page to the other orientation.</summary>
        public event EventHandler<PageOrientationEventArgs> OnOrientationChanged;

        public void OnSizeAllocated(double width, double height)
        {
            var orientation = ToOrientation(width, height);
            // A zero or negative size gives Unknown and is ignored, so the last known orientation
            // stays and nothing fires. The constructor may store Unknown (for example, width -1
            // before layout), and then the first real size raises the event.
            if (orientation != DisplayOrientation.Unknown && orientation != Orientation)
            {
                Orientation = orientation;
                OnOrientationChanged?.Invoke(this, new PageOrientationEventArgs(orientation));
            }
        }

        private static DisplayOrientation ToOrientation(double width, double height)
        {
            if (width <= 0 || height <= 0)
            {
                return DisplayOrientation.Unknown;
            }
            // Equal sides count as portrait: 400 by 400 gives Portrait, 401 by 400 gives
            // Landscape.
            return width > height ? DisplayOrientation.Landscape : DisplayOrientation.Portrait;
        }

        public class PageOrientationEventArgs : EventArgs
        {
            public PageOrientationEventArgs(DisplayOrientation orientation)
            {
                Orientation = orientation;
            }

            public DisplayOrientation Orientation { get; }
        }
    }
}
