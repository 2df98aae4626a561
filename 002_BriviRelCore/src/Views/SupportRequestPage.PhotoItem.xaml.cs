/*
 * Builds the view for one photo item: a single-column grid that stacks the photo and a small close
 * icon in the same cell. Tapping the icon sends the item to the page view model's
 * DeleteImageCommand.
 */
using BriviRel.Core.Controls;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class SupportRequestPage : ContentPage
    {
        private object LoadDataTemplate()
        {
            var image = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0),
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            Grid.SetColumn(image, 0);
            // The "." path binds the item object itself, so each bound item must be something the
            // image can use as a source.
            image.SetBinding(CachedImage.SourceProperty, new Binding("."));

            var deleteTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The item's own context is the photo, so the command is looked up on the page's
            // BindingContext through source: this.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteImageCommand", source: this));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var closeIcon = new IconView
            {
                Foreground = (Color)Application.Current.Resources["DangerousColor"],
                WidthRequest = 15,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
            };
            // Column 0 is shared with the image, so the icon overlays the photo's top-right
            // corner.
            Grid.SetColumn(closeIcon, 0);
            closeIcon.SetValue(IconView.SourceProperty, "ic_close.png");
            closeIcon.GestureRecognizers.Add(deleteTap);

            var grid = new Grid
            {
                Margin = new Thickness(5, 0),
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 0,
                Children =
                {
                    image,
                    closeIcon,
                },
            };
            // A relative basis of 0.333 gives each item about a third of the flex container's
            // main-axis size.
            FlexLayout.SetBasis(grid, new FlexBasis(0.333f, true));

            return grid;
        }
    }
}
