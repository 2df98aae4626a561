// Stand-in for Sharpnado.MaterialFrame (not served by any registry here): a Xamarin.Forms Frame that
// also holds the colour the real one paints in the light theme; the painting is the platform's.
using Xamarin.Forms;

namespace Sharpnado.MaterialFrame
{
    public class MaterialFrame : Frame
    {
        public static readonly BindableProperty LightThemeBackgroundColorProperty =
            BindableProperty.Create(nameof(LightThemeBackgroundColor), typeof(Color), typeof(MaterialFrame), Color.White);

        public Color LightThemeBackgroundColor
        {
            get { return (Color)GetValue(LightThemeBackgroundColorProperty); }
            set { SetValue(LightThemeBackgroundColorProperty, value); }
        }
    }
}
