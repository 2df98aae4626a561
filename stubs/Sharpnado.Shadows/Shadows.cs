// Stand-in for Sharpnado.Shadows (namespace Sharpnado.Shades; not served by any registry here): a
// ContentView holding the shades drawn around its content and their corner radius; the drawing is
// the platform's. Shades are parented to the view so their DynamicResource colours resolve.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Sharpnado.Shades
{
    /// <summary>
    /// Draws no shadow: Shades and CornerRadius are only stored. The library renders the shades
    /// behind Content.
    /// </summary>
    public class Shadows : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Shadows), 0);

        public static readonly BindableProperty ShadesProperty =
            BindableProperty.Create(nameof(Shades), typeof(IEnumerable<Shade>), typeof(Shadows),
                propertyChanged: OnShadesChanged);

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public IEnumerable<Shade> Shades
        {
            get { return (IEnumerable<Shade>)GetValue(ShadesProperty); }
            set { SetValue(ShadesProperty, value); }
        }

        private static void OnShadesChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is IEnumerable<Shade> shades)
            {
                foreach (var shade in shades)
                {
                    shade.Parent = (Element)bindable;
                }
            }
        }
    }

    public class Shade : Element
    {
        public static readonly BindableProperty BlurRadiusProperty =
            BindableProperty.Create(nameof(BlurRadius), typeof(double), typeof(Shade), 0d);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Shade), Color.Black);

        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(Point), typeof(Shade), new Point(0, 0));

        public static readonly BindableProperty OpacityProperty =
            BindableProperty.Create(nameof(Opacity), typeof(double), typeof(Shade), 1d);

        public double BlurRadius
        {
            get { return (double)GetValue(BlurRadiusProperty); }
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

        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }
    }

    public class ImmutableShades : List<Shade>
    {
    }
}
