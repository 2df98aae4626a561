// Stand-in for FFImageLoading's TintTransformation and TransformationCollection (not served by any
// registry here), placed in FFImageLoading.Forms where the app's XAML looks for them: plain holders
// of the tint settings. HexColor is a Color because the XAML gives it a Color resource.
using System.Collections.Generic;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public enum FillMode
    {
        SourceIn
    }

    public class TintTransformation : Element
    {
        public static readonly BindableProperty FillModeProperty =
            BindableProperty.Create(nameof(FillMode), typeof(FillMode), typeof(TintTransformation), FillMode.SourceIn);

        public static readonly BindableProperty HexColorProperty =
            BindableProperty.Create(nameof(HexColor), typeof(Color), typeof(TintTransformation), Color.Default);

        public FillMode FillMode
        {
            get { return (FillMode)GetValue(FillModeProperty); }
            set { SetValue(FillModeProperty, value); }
        }

        public Color HexColor
        {
            get { return (Color)GetValue(HexColorProperty); }
            set { SetValue(HexColorProperty, value); }
        }
    }

    public class TransformationCollection : List<TintTransformation>
    {
    }
}
