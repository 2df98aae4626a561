using Xamarin.Forms;

namespace BriviRel.Core.Models.Trackball
{
    /// <summary>A line of the trackball: a label, its colour and its value.</summary>
    public class TrackballInfo
    {
        public string Label { get; set; }

        public Color LineColor { get; set; }

        public string Valuey { get; set; }
    }
}
