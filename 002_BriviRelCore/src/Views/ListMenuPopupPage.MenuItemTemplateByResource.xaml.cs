/*
 * Builds, in code, the item template for the popup's menu list, turning each item into a cell with
 * a round, shadowed card holding an icon above a name. The icon source passes through a converter
 * that FindResource looks up first in the page's resources, then the application's. Colors are set
 * as dynamic resources so they follow resource changes at runtime.
 */
using FFImageLoading.Forms;
using Prism.Common;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Syncfusion.SfListView.XForms;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListMenuPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private DataTemplate CreateMenuItemTemplate()
        {
            // The factory runs for each cell the list creates, so every cell gets its own shadow,
            // views and converter lookup.
            return new DataTemplate(() =>
            {
                var shadow = new DropShadow
                {
                    BlurRadius = 3f,
                    Opacity = 0.1f,
                    Offset = new Point(0, 2)
                };
                ((IDynamicResourceHandler)shadow).SetDynamicResource(DropShadow.ColorProperty, "ShadowColor");

                var icon = new CachedImage
                {
                    Margin = new Thickness(10),
                    HeightRequest = 30,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // If no AddRootImageConverter resource is found, the as-cast yields null and
                // IconMobile is bound without conversion.
                icon.SetBinding(CachedImage.SourceProperty, new Binding("IconMobile", converter: FindResource("AddRootImageConverter") as IValueConverter));

                var card = new PancakeView
                {
                    Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(25),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Shadow = shadow,
                    Content = icon
                };
                card.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

                var name = new Label
                {
                    Margin = new Thickness(15, 0, 15, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    StyleClass = new List<string> { "IconText" }
                };
                name.SetBinding(Label.TextProperty, new Binding("NameByCulture"));

                var layout = new StackLayout
                {
                    Margin = new Thickness(0),
                    Spacing = 10
                };
                layout.Children.Add(card);
                layout.Children.Add(name);

                return new ViewCell { View = layout };
            });
        }

        private object FindResource(string key)
        {
            // Page resources are checked before application ones, so a page-level key with the
            // same name wins, and a key found in neither gives null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
