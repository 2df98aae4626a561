/*
 * Builds in code the item template for a list of camera images. Each item is a rounded image card
 * above two rows: a location icon with the address, then a time icon with the converted time and
 * the channel name. One tap recognizer covers the whole card. Its command comes from the page's
 * binding context and its parameter is the item, so a tap anywhere on the card hands that item to
 * the page's detail command. The template needs a "TimeConverter" entry in the page resources and
 * a "PrimaryColor" dynamic resource.
 */
using BriviRel.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ListCameraVehicle : ContentPage
    {
        private DataTemplate GenDataTemplate()
        {
            // The factory runs once for each item the list creates, so every card gets fresh views
            // and its own recognizer. A view can have only one parent, so these instances could
            // not be shared between items.
            return new DataTemplate(() =>
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                // Inside the template the item is the binding context, so source: this is needed
                // to reach the page's BindingContext. Without it, the command path would be looked
                // up on the item.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewCameraDetailCommand", source: this));
                // The path "." binds the whole item as the command parameter, not one of its
                // properties.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // The same placeholder shows while loading and after a failed load. Downsampling
                // to the 120-unit view size keeps decoded bitmaps small.
                var cachedImage = new FFImageLoading.Forms.CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    BitmapOptimizations = true,
                    DownsampleToViewSize = true,
                    ErrorPlaceholder = "camera_placeholder.png",
                    HeightRequest = 120,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LoadingPlaceholder = "camera_placeholder.png"
                };
                cachedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Url"));
                cachedImage.VerticalOptions = LayoutOptions.FillAndExpand;
                cachedImage.WidthRequest = 120;

                var locationIcon = new IconView
                {
                    HeightRequest = 15,
                    Source = "ic_location_black",
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 15
                };
                // A dynamic resource lets the icon colour follow later changes to PrimaryColor,
                // not just its value when the card is built.
                locationIcon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");

                var addressLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 10,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                addressLabel.SetBinding(Label.TextProperty, new Binding("CurrentAddress"));

                var timeIcon = new IconView
                {
                    HeightRequest = 15,
                    Source = "ic_turnon_time_on_day",
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 15
                };
                timeIcon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");

                var timeLabel = new Label
                {
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.Red,
                    VerticalOptions = LayoutOptions.Center
                };
                // The converter is looked up each time a card is built. If the entry is not an
                // IValueConverter, as yields null and the raw Time value is shown.
                timeLabel.SetBinding(Label.TextProperty, new Binding("Time", converter: Resources["TimeConverter"] as Xamarin.Forms.IValueConverter));

                // The time label uses StartAndExpand and takes the leftover width, which pushes
                // this End-aligned channel name to the right edge of the row.
                var channelLabel = new Label
                {
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.End,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center
                };
                channelLabel.SetBinding(Label.TextProperty, new Binding("ChannelName"));

                return new StackLayout
                {
                    Children =
                    {
                        new Sharpnado.MaterialFrame.MaterialFrame()
                        {
                            // Clipping to bounds with the corner radius keeps the image inside the
                            // rounded frame.
                            Padding = new Thickness(0, 5, 0, 5),
                            CornerRadius = 5,
                            HasShadow = false,
                            HeightRequest = 120,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            IsClippedToBounds = true,
                            VerticalOptions = LayoutOptions.Start,
                            WidthRequest = 120,
                            Content = cachedImage
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 2,
                            Children =
                            {
                                locationIcon,
                                addressLabel
                            }
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 2,
                            Children =
                            {
                                timeIcon,
                                timeLabel,
                                channelLabel
                            }
                        }
                    },
                    GestureRecognizers = { tapGestureRecognizer },
                    Padding = new Thickness(10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 2
                };
            });
        }
    }
}
