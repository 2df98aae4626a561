/*
 * Builds the data templates for two columns of this page's data grid, each with a header and a
 * cell template. Both header templates make a bold, centred label with fixed text and a font
 * looked up through GetStaticResource. The cell templates bind to properties of the row's data
 * object. Each DataTemplate runs its factory whenever a view is created from it, so every header
 * or cell gets fresh controls and repeats its resource lookups.
 */
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Prism.Navigation;
using BriviRel.Utilities;
using BriviRel.Core.Controls;
using BriviRel.Core.Resources;
using BriviRel.Service;
using BriviRel.Entities;

namespace BriviRel.Core.Views   
{
	public partial class VehicleHideListPage : ContentPage
	{
		
        private DataTemplate CreateFeeExpiryHeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)GetStaticResource("myFontLatoBold"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Hạn phí",
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            });
        }

        /// <summary>
        /// Each cell's label text comes from the row's MCExpried value, formatted by the
        /// DateConverter resource.
        /// </summary>
        private DataTemplate CreateFeeExpiryCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The cast requires the DateConverter resource to be an IValueConverter; any other
                // type throws InvalidCastException each time a cell is built.
                label.SetBinding(Label.TextProperty, new Binding("MCExpried", converter: (IValueConverter)GetStaticResource("DateConverter")));
                return label;
            });
        }

        private DataTemplate CreateForwardHeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)GetStaticResource("myFontLatoBold"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Truyền",
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            });
        }

        /// <summary>
        /// Each cell holds a single green icon that shows only for rows whose IsBGTForward is true.
        /// </summary>
        private DataTemplate CreateForwardCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Margin = new Thickness(0, 12, 0, 0),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Binding visibility on the container hides the icon along with it, so rows where
                // IsBGTForward is false show an empty cell.
                container.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBGTForward"));

                var icon = new IconView
                {
                    Foreground = (Color)GetStaticResource("GreenColor"),
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 20
                };
                // The icon image is set through the bindable SourceProperty to a fixed file name,
                // so it is the same for every row.
                icon.SetValue(IconView.SourceProperty, "ic_btnyes.png");

                container.Children.Add(icon);
                return container;
            });
        }
     
    }
}
