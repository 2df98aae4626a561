using Xamarin.Forms;

namespace BriviRel.Core.Controls
{
    /// <summary>A label that shows a glyph of the FontAwesome icon font.</summary>
    public class FontAwesomeIcon : Label
    {
        public const string Typeface = "FontAwesome5Solid.otf#Regular";

        public FontAwesomeIcon()
        {
            FontFamily = Typeface;
        }
    }
}
