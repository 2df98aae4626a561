/*
 * Builds a data template that turns each bound item into one image view that fills and crops to
 * its cell.
 */
using Prism.Navigation;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Xamarin.Essentials;
using Syncfusion.XForms.PopupLayout;
using BriviRel.Utilities;
using BriviRel.Service;

using ServiceModel = BriviRel.Entities;

using FFImageLoading;

namespace BriviRel.Core.Views
{
    public partial class ListDeliveryPhotoPage : ContentPage
    {
        private DataTemplate CreatePhotoItemTemplate()
        {
            // The factory runs for each created item, so every cell gets its own Image instance.
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 80d
                };
                // The "." path binds to the whole binding context, so each item itself must be
                // usable as the image source.
                image.SetBinding(Image.SourceProperty, new Binding("."));
                return image;
            });
        }
    }
}
