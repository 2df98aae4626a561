// Stand-in for FFImageLoading.Svg.Forms.SvgCachedImage (not served by any registry here): a
// CachedImage whose Source is an SVG; drawing the SVG is the platform's.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
