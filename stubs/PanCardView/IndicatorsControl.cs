// Stand-in for PanCardView.Controls.IndicatorsControl (not served by any registry here): a row of
// small frames, one per card of the CarouselView it sits in, the selected one styled with
// SelectedIndicatorStyle and the others with UnselectedIndicatorStyle.
using System.ComponentModel;
using Xamarin.Forms;

namespace PanCardView.Controls
{
    public class IndicatorsControl : StackLayout
    {
        public static readonly BindableProperty SelectedIndicatorStyleProperty =
            BindableProperty.Create(nameof(SelectedIndicatorStyle), typeof(Style), typeof(IndicatorsControl),
                propertyChanged: OnIndicatorsChanged);

        /// <summary>
        /// ToFadeDuration is stored but never read in this stub, so the indicators never fade out,
        /// as PanCardView's do when it is above zero.
        /// </summary>
        public static readonly BindableProperty ToFadeDurationProperty =
            BindableProperty.Create(nameof(ToFadeDuration), typeof(int), typeof(IndicatorsControl), 0);

        public static readonly BindableProperty UnselectedIndicatorStyleProperty =
            BindableProperty.Create(nameof(UnselectedIndicatorStyle), typeof(Style), typeof(IndicatorsControl),
                propertyChanged: OnIndicatorsChanged);

        private CarouselView carousel;

        public IndicatorsControl()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 5;
        }

        public Style SelectedIndicatorStyle
        {
            get { return (Style)GetValue(SelectedIndicatorStyleProperty); }
            set { SetValue(SelectedIndicatorStyleProperty, value); }
        }

        public int ToFadeDuration
        {
            get { return (int)GetValue(ToFadeDurationProperty); }
            set { SetValue(ToFadeDurationProperty, value); }
        }

        public Style UnselectedIndicatorStyle
        {
            get { return (Style)GetValue(UnselectedIndicatorStyleProperty); }
            set { SetValue(UnselectedIndicatorStyleProperty, value); }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (carousel != null)
            {
                carousel.PropertyChanged -= OnCarouselPropertyChanged;
            }
            carousel = Parent as CarouselView;
            if (carousel != null)
            {
                carousel.PropertyChanged += OnCarouselPropertyChanged;
            }
            BuildIndicators();
        }

        private static void OnIndicatorsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((IndicatorsControl)bindable).BuildIndicators();
        }

        private void OnCarouselPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a new ItemsSource or SelectedIndex rebuilds the row; items added to or removed
            // from the same collection leave a stale count in this stub, while PanCardView follows
            // them.
            if (e.PropertyName == nameof(CarouselView.ItemsSource) || e.PropertyName == nameof(CarouselView.SelectedIndex))
            {
                BuildIndicators();
            }
        }

        private void BuildIndicators()
        {
            Children.Clear();
            if (carousel == null)
            {
                return;
            }
            var count = carousel.ItemsCount;
            for (var index = 0; index < count; index++)
            {
                Children.Add(new Frame
                {
                    WidthRequest = 10,
                    HeightRequest = 10,
                    CornerRadius = 5,
                    Padding = 0,
                    HasShadow = false,
                    Style = index == carousel.SelectedIndex ? SelectedIndicatorStyle : UnselectedIndicatorStyle
                });
            }
        }
    }
}
