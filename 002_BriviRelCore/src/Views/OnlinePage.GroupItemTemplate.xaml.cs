/*
 * Builds, in code, the visual tree for one group list item: a two-row grid whose first row holds a
 * horizontal stack with an icon and a vertical stack of two labels, and whose second row holds a
 * thin separator line. Bindings use the property names Icon, Name and CountCar, and resolve
 * against whatever binding context the returned grid receives. Colors are set as dynamic
 * resources, so they follow later changes to those resource keys.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class OnlinePage : ContentPage, INavigationAware, IDestructible
    {
        private sealed partial class GroupItemTemplate
        {
            /// <summary>
            /// Creates a new grid on every call, so each item gets its own controls and no
            /// instances are shared.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Grid grid = new Grid() { ColumnSpacing = 0, RowSpacing = 0 };
                // Both rows are Auto-sized, so the item is as tall as its content plus the
                // separator.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                StackLayout stkMainMarkup = new StackLayout
                {
                    Padding = new Thickness(10, 10, 10, 10),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                FFImageLoading.Forms.CachedImage iconImage = new FFImageLoading.Forms.CachedImage();
                iconImage.HorizontalOptions = LayoutOptions.Start;
                iconImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Xamarin.Forms.Binding("Icon"));
                iconImage.VerticalOptions = LayoutOptions.Center;
                iconImage.WidthRequest = 40;
                stkMainMarkup.Children.Add(iconImage);
                StackLayout stkChildMarkup = new StackLayout
                {
                    Spacing = 3,
                    VerticalOptions = LayoutOptions.Center
                };

                Label nameLabel = new Label() { HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.End };
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                nameLabel.VerticalOptions = LayoutOptions.Center;
                stkChildMarkup.Children.Add(nameLabel);
                StackLayout stkFreeWiFiMarkup = new StackLayout() { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center };

                Label lblFreeWiFi = new Label() { HorizontalOptions = LayoutOptions.Start };
                // The converter is fetched from the application resources when the template is
                // built; a missing key throws, and a value that is not an IValueConverter becomes
                // null, leaving the binding without a converter.
                lblFreeWiFi.SetBinding(Label.TextProperty, new Binding("CountCar", converter: Application.Current.Resources["UnitConverter"] as IValueConverter));
                lblFreeWiFi.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                lblFreeWiFi.VerticalOptions = LayoutOptions.Center;
                stkFreeWiFiMarkup.Children.Add(lblFreeWiFi);
                stkChildMarkup.Children.Add(stkFreeWiFiMarkup);
                stkMainMarkup.Children.Add(stkChildMarkup);
                // No row is set, so the stack stays in row 0 by default.
                grid.Children.Add(stkMainMarkup);

                BoxView bv = new BoxView();
                bv.SetDynamicResource(VisualElement.BackgroundColorProperty, "GrayColor");
                // The separator is half a unit high and sits at the top of its row because
                // VerticalOptions is Start.
                bv.HeightRequest = 0.5;
                bv.HorizontalOptions = LayoutOptions.FillAndExpand;
                bv.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(bv);
                // Setting the row after adding still works, because Grid reads this attached
                // property when it lays out.
                Grid.SetRow(bv, 1);
                return grid;
            }
        }
    }
}
