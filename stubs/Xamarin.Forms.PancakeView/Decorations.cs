// Stand-in for Xamarin.Forms.PancakeView's Border, BorderMarkup, DropShadow, GradientStop and
// GradientStopCollection (not served by any registry here): holders of the values PancakeView draws.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// Only the colour and the thickness are kept. The library's border also takes a dash pattern,
    /// a drawing style and gradient settings, which have no counterpart in this stub or in
    /// BorderMarkup.
    /// </summary>
    public class Border : Element
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Border), Color.Default);

        public static readonly BindableProperty ThicknessProperty =
            BindableProperty.Create(nameof(Thickness), typeof(int), typeof(Border), 0);

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public int Thickness
        {
            get { return (int)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }
    }

    public class BorderMarkup : IMarkupExtension<Border>
    {
        public Color Color { get; set; } = Color.Default;

        public int Thickness { get; set; }

        public Border ProvideValue(IServiceProvider serviceProvider)
        {
            return new Border { Color = Color, Thickness = Thickness };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    public class DropShadow : Element
    {
        public static readonly BindableProperty BlurRadiusProperty =
            BindableProperty.Create(nameof(BlurRadius), typeof(float), typeof(DropShadow), 10f);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(DropShadow), Color.Black);

        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(Point), typeof(DropShadow), new Point(0, 0));

        public static readonly BindableProperty OpacityProperty =
            BindableProperty.Create(nameof(Opacity), typeof(float), typeof(DropShadow), 0.4f);

        public float BlurRadius
        {
            get { return (float)GetValue(BlurRadiusProperty); }
            set { SetValue(BlurRadiusProperty, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public Point Offset
        {
            get { return (Point)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        public float Opacity
        {
            get { return (float)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }
    }

    public class GradientStop
    {
        public Color Color { get; set; }

        public float Offset { get; set; }
    }

    public class GradientStopCollection : List<GradientStop>
    {
    }
}
