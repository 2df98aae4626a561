/*
 * Builds in code the item template for a menu list in the vehicle detail popup. Each item is a
 * cell with a round, shadowed frame around a bound icon, and the item's name below it. The icon
 * converter is looked up once, when the template is built, and every cell it creates shares it.
 * Colors are set as dynamic resources, so they follow later changes to those resources.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using BriviRel.Service;
using BriviRel.Utilities;
using FFImageLoading.Forms;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Pages;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailVehiclePopup : PopupPage
    {
        private DataTemplate CreateMenuItemTemplate()
        {
            object iconConverter = null;
            // Page resources are checked first, then application resources. If neither has the
            // key, iconConverter stays null and the icon binding runs without a converter.
            if (!Resources.TryGetValue("AddRootImageConverter", out iconConverter))
            {
                Application.Current?.Resources.TryGetValue("AddRootImageConverter", out iconConverter);
            }

            // This factory runs once for each cell, so each cell gets its own views and its own
            // shadow object.
            return new DataTemplate(() =>
            {
                // The cast to the internal handler interface is what lets the shadow's color be
                // bound to the ShadowColor resource.
                var shadow = new DropShadow
                {
                    BlurRadius = 3f,
                    Opacity = 0.1f,
                    Offset = new Point(0, 2)
                };
                ((Xamarin.Forms.Internals.IDynamicResourceHandler)shadow).SetDynamicResource(DropShadow.ColorProperty, "ShadowColor");

                var icon = new CachedImage
                {
                    Margin = new Thickness(10),
                    HeightRequest = 30,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The "as" cast yields null if the found resource is not an IValueConverter, so
                // IconMobile is then bound unconverted.
                icon.SetBinding(CachedImage.SourceProperty, new Binding("IconMobile", converter: iconConverter as IValueConverter));

                var iconFrame = new PancakeView
                {
                    Padding = new Thickness(0),
                    CornerRadius = 25,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Shadow = shadow,
                    Content = icon
                };
                iconFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

                // With MaxLines 2 and tail truncation, a long name is cut with an ellipsis at the
                // end of the second line.
                var name = new Label
                {
                    Margin = new Thickness(15, 0, 15, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    StyleClass = new List<string> { "IconText" },
                    VerticalOptions = LayoutOptions.Center
                };
                name.SetBinding(Label.TextProperty, "NameByCulture");

                var layout = new StackLayout
                {
                    Margin = new Thickness(0),
                    Spacing = 10
                };
                layout.Children.Add(iconFrame);
                layout.Children.Add(name);

                return new ViewCell { View = layout };
            });
        }
    }
}
