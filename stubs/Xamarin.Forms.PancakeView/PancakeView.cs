// Stand-in for Xamarin.Forms.PancakeView (not served by any registry here): a ContentView holding
// the corner radius, border, shadow and background gradient that the real one draws; the drawing is
// the platform's. Border and shadow are parented to the view so their DynamicResource colours resolve.
using Xamarin.Forms;

namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty BackgroundGradientEndPointProperty =
            BindableProperty.Create(nameof(BackgroundGradientEndPoint), typeof(Point), typeof(PancakeView), new Point(1, 0));

        public static readonly BindableProperty BackgroundGradientStartPointProperty =
            BindableProperty.Create(nameof(BackgroundGradientStartPoint), typeof(Point), typeof(PancakeView), new Point(0, 0));

        public static readonly BindableProperty BackgroundGradientStopsProperty =
            BindableProperty.Create(nameof(BackgroundGradientStops), typeof(GradientStopCollection), typeof(PancakeView));

        public static readonly BindableProperty BorderProperty =
            BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView),
                propertyChanged: OnDecorationChanged);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty ShadowProperty =
            BindableProperty.Create(nameof(Shadow), typeof(DropShadow), typeof(PancakeView),
                propertyChanged: OnDecorationChanged);

        public Point BackgroundGradientEndPoint
        {
            get { return (Point)GetValue(BackgroundGradientEndPointProperty); }
            set { SetValue(BackgroundGradientEndPointProperty, value); }
        }

        public Point BackgroundGradientStartPoint
        {
            get { return (Point)GetValue(BackgroundGradientStartPointProperty); }
            set { SetValue(BackgroundGradientStartPointProperty, value); }
        }

        public GradientStopCollection BackgroundGradientStops
        {
            get { return (GradientStopCollection)GetValue(BackgroundGradientStopsProperty); }
            set { SetValue(BackgroundGradientStopsProperty, value); }
        }

        public Border Border
        {
            get { return (Border)GetValue(BorderProperty); }
            set { SetValue(BorderProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public DropShadow Shadow
        {
            get { return (DropShadow)GetValue(ShadowProperty); }
            set { SetValue(ShadowProperty, value); }
        }

        // A shadow shared through a Style or a resource keeps its first parent.
        private static void OnDecorationChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is Element decoration && decoration.Parent == null)
            {
                decoration.Parent = (Element)bindable;
            }
        }
    }
}
