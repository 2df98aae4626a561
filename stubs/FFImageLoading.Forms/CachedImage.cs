// Stand-in for FFImageLoading.Forms (CachedImage; not served by any registry here): a Xamarin.Forms
// Image that also holds FFImageLoading's loading options, placeholders and transformations. Image
// loading and caching are the platform's, so Source is shown as a plain Image source.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        /// <summary>
        /// Stored only: nothing here downsamples or optimizes, unlike FFImageLoading, which applies
        /// these when decoding.
        /// </summary>
        public static readonly BindableProperty BitmapOptimizationsProperty =
            BindableProperty.Create(nameof(BitmapOptimizations), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        /// <summary>
        /// Never shown here; FFImageLoading shows these while loading and on failure.
        /// </summary>
        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty LoadingPlaceholderProperty =
            BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty TransformationsProperty =
            BindableProperty.Create(nameof(Transformations), typeof(TransformationCollection), typeof(CachedImage),
                propertyChanged: OnTransformationsChanged);

        public bool BitmapOptimizations
        {
            get { return (bool)GetValue(BitmapOptimizationsProperty); }
            set { SetValue(BitmapOptimizationsProperty, value); }
        }

        public bool DownsampleToViewSize
        {
            get { return (bool)GetValue(DownsampleToViewSizeProperty); }
            set { SetValue(DownsampleToViewSizeProperty, value); }
        }

        public ImageSource ErrorPlaceholder
        {
            get { return (ImageSource)GetValue(ErrorPlaceholderProperty); }
            set { SetValue(ErrorPlaceholderProperty, value); }
        }

        public ImageSource LoadingPlaceholder
        {
            get { return (ImageSource)GetValue(LoadingPlaceholderProperty); }
            set { SetValue(LoadingPlaceholderProperty, value); }
        }

        public TransformationCollection Transformations
        {
            get { return (TransformationCollection)GetValue(TransformationsProperty); }
            set { SetValue(TransformationsProperty, value); }
        }

        // Transformations are parented to the image so their DynamicResource values resolve
        // through the image's resources.
        private static void OnTransformationsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is TransformationCollection transformations)
            {
                // No tint reaches the picture in this stub, unlike FFImageLoading, which applies
                // transformations to the decoded bitmap.
                foreach (var transformation in transformations)
                {
                    transformation.Parent = (Element)bindable;
                }
            }
        }
    }
}
