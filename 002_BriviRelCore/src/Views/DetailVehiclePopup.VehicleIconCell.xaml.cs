/*
 * Builds, in code, a cell showing one vehicle icon: a vertical stack holding a round, shadowed
 * frame with a cached image, and a name label below it. The image and label are bound by path
 * only, so they take their values from whatever binding context the cell is given.
 */
namespace BriviRel.Core.Views
{
    using System.Collections.Generic;
    using FFImageLoading.Forms;
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.PancakeView;

    public partial class DetailVehiclePopup : PopupPage
    {
        private ViewCell CreateVehicleIconCell()
        {
            var stackLayout = new StackLayout
            {
                Margin = new Thickness(0d),
                Spacing = 10d
            };

            // The icon is 30 wide with a 10 margin on each side, so the frame is 50 across; a
            // corner radius of 25 is half of that, which makes the frame a circle.
            var pv_stackLayoutIcon = new PancakeView
            {
                Padding = new Thickness(0d),
                CornerRadius = new CornerRadius(25),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // As a dynamic resource, the background follows later changes to the WhiteColor
            // resource.
            pv_stackLayoutIcon.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            // The shadow color is also a dynamic resource, set through the IDynamicResourceHandler
            // interface from the Internals namespace.
            var shadow = new DropShadow
            {
                BlurRadius = 3f,
                Opacity = 0.1f,
                Offset = new Point(0, 2)
            };
            ((IDynamicResourceHandler)shadow).SetDynamicResource(DropShadow.ColorProperty, "ShadowColor");
            pv_stackLayoutIcon.Shadow = shadow;

            var imvIcon = new CachedImage
            {
                Margin = new Thickness(10d),
                HeightRequest = 30d,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 30d
            };

            object converter;
            // Page resources are searched first, then application resources; if neither holds the
            // converter, converter ends as null and the binding applies no converter.
            if (!Resources.TryGetValue("AddRootImageConverter", out converter))
            {
                Application.Current?.Resources?.TryGetValue("AddRootImageConverter", out converter);
            }
            imvIcon.SetBinding(CachedImage.SourceProperty, new Binding("IconMobile", converter: converter as IValueConverter));

            pv_stackLayoutIcon.Content = imvIcon;
            stackLayout.Children.Add(pv_stackLayoutIcon);

            // At most two lines are shown, and longer names are cut at the end.
            var label = new Label
            {
                Margin = new Thickness(15d, 0d, 15d, 0d),
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                StyleClass = new List<string>(1) { "IconText" },
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, "NameByCulture");
            stackLayout.Children.Add(label);

            return new ViewCell { View = stackLayout };
        }
    }
}
