/*
 * Builds the row template for the page's photo list, where each row is a grid showing the photo
 * with a small close icon over its top-right corner. The row's item serves as both the image
 * source and the command parameter. Both taps reach commands on the page's binding context, not on
 * the item.
 */
using BriviRel.Core.Controls;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ModifyDeliveryPhotoPage : ContentPage
    {
        private DataTemplate CreatePhotoItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var viewImageTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is the page, so this path reads the page's BindingContext. The row's
                // own context is the photo item, which has no such command.
                viewImageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewImageCommand", source: this));
                viewImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(viewImageTap);

                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 120
                };
                Grid.SetColumn(image, 0);
                // This binds the whole item, so every list entry must be a value CachedImage
                // accepts as a source.
                image.SetBinding(CachedImage.SourceProperty, new Binding("."));
                grid.Children.Add(image);

                var closeIcon = new IconView
                {
                    HeightRequest = 20,
                    WidthRequest = 20,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                // Sharing the image's column makes the icon overlay the photo, and its End and
                // Start options pin it to the top-right corner.
                Grid.SetColumn(closeIcon, 0);
                closeIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
                closeIcon.SetValue(IconView.SourceProperty, "ic_close.png");

                var deleteImageTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                deleteImageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteImageCommand", source: this));
                deleteImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                closeIcon.GestureRecognizers.Add(deleteImageTap);

                grid.Children.Add(closeIcon);

                return grid;
            });
        }
    }
}
