 /*
  * Builds in code the item template for the popup's menu list. Each item is a ViewCell holding a
  * rounded, shadowed frame around a 30 by 30 cached icon, with a label under it bound to
  * NameByCulture. The icon source binds to IconMobile through a converter looked up by key, first
  * in the page's resources and then in the application's. The shadow color and frame background
  * come from dynamic resources, so they follow changes to those resources at runtime.
  */
 namespace BriviRel.Core.Views
 {
     using System.Collections.Generic;
     using BriviRel.Core.Controls;
     using BriviRel.Entities;
     using FFImageLoading.Forms;
     using Prism.Navigation;
     using Rg.Plugins.Popup.Pages;
     using Xamarin.Forms;
     using Xamarin.Forms.Internals;
     using Xamarin.Forms.PancakeView;
     using Xamarin.Forms.Xaml;
 
     [XamlFilePath("Views\\Online\\ListMenuPopupPage.xaml")]
     public partial class ListMenuPopupPage : PopupPage
     {
         private DataTemplate CreateMenuItemTemplate()
         {
             // The factory runs once per realized item, so every item gets its own shadow, image
             // and label instead of sharing instances.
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
                 // If no converter is found, FindConverter returns null and IconMobile is bound
                 // without conversion.
                 icon.SetBinding(CachedImage.SourceProperty, new Binding("IconMobile", converter: FindConverter("AddRootImageConverter")));
 
                 var iconFrame = new PancakeView
                 {
                     Padding = new Thickness(0),
                     CornerRadius = new CornerRadius(25),
                     HorizontalOptions = LayoutOptions.CenterAndExpand,
                     Shadow = shadow,
                     Content = icon
                 };
                 iconFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
 
                 var name = new Label
                 {
                     Margin = new Thickness(15, 0, 15, 0),
                     HorizontalOptions = LayoutOptions.Center,
                     VerticalOptions = LayoutOptions.Center,
                     LineBreakMode = LineBreakMode.TailTruncation,
                     MaxLines = 2,
                     StyleClass = new List<string> { "IconText" }
                 };
                 name.SetBinding(Label.TextProperty, "NameByCulture");
 
                 var content = new StackLayout
                 {
                     Margin = new Thickness(0),
                     Spacing = 10
                 };
                 content.Children.Add(iconFrame);
                 content.Children.Add(name);
 
                 return new ViewCell { View = content };
             });
         }
 
         private IValueConverter FindConverter(string key)
         {
             object value;
             // A page-level entry shadows an application-level one with the same key.
             if (Resources != null && Resources.TryGetValue(key, out value))
             {
                 // A found value that is not an IValueConverter yields null here and the
                 // application resources are not checked.
                 return value as IValueConverter;
             }
             if (Application.Current != null && Application.Current.Resources != null
                 && Application.Current.Resources.TryGetValue(key, out value))
             {
                 return value as IValueConverter;
             }
             return null;
         }
     }
 }
