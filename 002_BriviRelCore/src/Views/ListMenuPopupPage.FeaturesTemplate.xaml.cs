/*
 * Builds, in code, the data templates for a popup's features section: an outer template hosting a
 * three-column horizontal grid list bound to the row item's FeaturesItem collection, and an inner
 * per-item template showing a rounded, shadowed icon above a short caption. Taps on a feature run
 * a command taken from the page's binding context rather than the item's. Icon sources pass
 * through a converter looked up by key, first in the page's resources and then in the
 * application's.
 */
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;
using Sharpnado.Presentation.Forms.RenderedViews;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListMenuPopupPage : PopupPage
    {
        private DataTemplate CreateFeaturesTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();

                var featuresList = new HorizontalListView
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    CollectionPadding = new Thickness(0),
                    ColumnCount = 3,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ItemHeight = 100,
                    ItemSpacing = 10,
                    ItemWidth = 90,
                    ListLayout = HorizontalListViewLayout.Grid,
                    SnapStyle = SnapStyle.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ItemTemplate = CreateFeatureItemTemplate()
                };
                // Resolves against the row item the outer template is bound to; OneWay means the
                // list follows changes to FeaturesItem but never writes back.
                featuresList.SetBinding(HorizontalListView.ItemsSourceProperty, new Binding("FeaturesItem", BindingMode.OneWay));
                // Setting the page as source makes the path resolve from the page, so the command
                // comes from the page's view model; without it the path would be looked up on the
                // row item.
                featuresList.SetBinding(HorizontalListView.TapCommandProperty, new Binding("BindingContext.NavigativeCommand", source: this));

                grid.Children.Add(featuresList);
                return grid;
            });
        }

        private DataTemplate CreateFeatureItemTemplate()
        {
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
                // If no converter is found, FindConverter returns null and the binding applies
                // IconMobile unconverted.
                icon.SetBinding(CachedImage.SourceProperty, new Binding("IconMobile", converter: FindConverter("AddRootImageConverter")));

                // The icon is 30 wide with a margin of 10 on each side, giving a 50-unit frame, so
                // a radius of 25 makes it a circle.
                var iconFrame = new PancakeView
                {
                    Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(25),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Shadow = shadow,
                    Content = icon
                };
                iconFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

                var caption = new Label
                {
                    Margin = new Thickness(15, 0, 15, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    StyleClass = new List<string> { "IconText" }
                };
                caption.SetBinding(Label.TextProperty, new Binding("NameByCulture"));

                var content = new StackLayout
                {
                    Margin = new Thickness(0),
                    Spacing = 10
                };
                content.Children.Add(iconFrame);
                content.Children.Add(caption);

                return new ViewCell { View = content };
            });
        }

        /// <summary>
        /// Page resources are searched before application resources, so a page entry overrides an
        /// application one. A key whose value is not a converter yields null from the cast without
        /// falling through to the application. Returns null when neither dictionary holds the key.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }
            return null;
        }
    }

}
