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
		
		private bool _valShowHide;
		private bool IsShow
        {
            get 
            {
                return _valShowHide;
            }
            set 
            {
                // Skipping equal values avoids rebinding the grid and re-setting the checkbox,
                // which would otherwise feed back into this setter on every CheckedChanged event.
                if (_valShowHide != value)
                {
                    _valShowHide = value;
                    checkBoxShowHide.IsChecked = value;

                    if (value)
                    {
                        
                        // Rebinding replaces the previous ItemsSource binding, so the grid shows
                        // every vehicle in the page model's Vehicles collection without filtering.
                        dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("Vehicles", source: this.VehicleHideListPageModel));
                        
                    }
                    else 
                    {
                        // Same source as the checked case, but VisibleDataGridConverter sits
                        // between Vehicles and the grid; toggling IsShow only swaps converters and
                        // never copies the collection.
                        dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("Vehicles", source: this.VehicleHideListPageModel,converter: new VisibleDataGridConverter()));
                    }
                }
            }
        }

        /// <summary>
        /// Page resources win over application resources; returns null when neither has the key, so
        /// the casts at the call sites yield null for the font or converter but throw for the Color
        /// in the forward cell.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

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

        private DataTemplate CreateFeeExpiryCellTemplate()
        {
            // The factory runs once per created cell, so each cell gets its own Label and binding.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Binds to the row item, since the cell's BindingContext is the vehicle; the
                // date's display format comes entirely from the DateConverter resource.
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
                // The whole cell, tick included, is hidden when IsBGTForward is false, so
                // non-forwarded vehicles show an empty cell rather than a different icon.
                container.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBGTForward"));

                var icon = new IconView
                {
                    Foreground = (Color)GetStaticResource("GreenColor"),
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 20
                };
                icon.SetValue(IconView.SourceProperty, "ic_btnyes.png");

                container.Children.Add(icon);
                return container;
            });
        }
     
    }
}
