/*
 * Builds the row template for the popup's feature list. Each item becomes a ViewCell whose
 * vertical stack shows a rounded, shadowed card holding a cached icon, with a centred caption of
 * at most two lines below it. The caption binds to NameByCulture and the icon to IconMobile
 * through a converter found in resources.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DetailVehiclePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private DataTemplate CreateFeatureItemTemplate()
        {
            // The factory runs once per created cell, so each row gets its own controls and
            // bindings.
            return new DataTemplate(() =>
            {
                var caption = new Label {MaxLines = 2, LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation, Margin = new global::Xamarin.Forms.Thickness(15, 0, 15, 0), HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, StyleClass = (global::System.Collections.Generic.List<string>) (new global::System.Collections.Generic.List<string>() {"IconText"}), VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center};
                caption.SetBinding(global::Xamarin.Forms.Label.TextProperty, "NameByCulture");
                var icon = new CachedImage {HeightRequest = 30, Margin = new global::Xamarin.Forms.Thickness(10), WidthRequest = 30, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center};
                object converter;
                // The page's own resources are searched before the application's. If neither holds
                // the key, converter is null and the icon binding applies no conversion.
                if (!Resources.TryGetValue("AddRootImageConverter", out converter))
                    Application.Current.Resources.TryGetValue("AddRootImageConverter", out converter);
                icon.SetBinding(global::FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("IconMobile", converter: (IValueConverter)converter));
                // The shadow colour follows the ShadowColor resource dynamically, so later
                // resource changes reach existing cells.
                var shadow = new global::Xamarin.Forms.PancakeView.DropShadow {BlurRadius = 3f, Opacity = 0.1f, Offset = new global::Xamarin.Forms.Point(0, 2)};
                ((global::Xamarin.Forms.Internals.IDynamicResourceHandler)shadow).SetDynamicResource(global::Xamarin.Forms.PancakeView.DropShadow.ColorProperty, "ShadowColor");
                // The 30-unit icon plus 10-unit margins on each side gives a 50-unit card, so a
                // radius of 25 makes it round.
                var iconCard = new Xamarin.Forms.PancakeView.PancakeView {CornerRadius = new global::Xamarin.Forms.CornerRadius(25), Padding = new global::Xamarin.Forms.Thickness(0), HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand, Shadow = shadow};
                iconCard.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "WhiteColor");
                iconCard.Content = icon;
                var layout = new StackLayout {Spacing = 10, Margin = new global::Xamarin.Forms.Thickness(0), Children = {iconCard, caption}};
                var cell = new ViewCell {View = layout};
                return cell;
            });
        }
    }
}
