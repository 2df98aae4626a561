/*
 * Supplies the load-more row template for the camera vehicle list view: a small padded grid
 * holding a spinner tied to the list view's busy state.
 */
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ListCameraVehicle : ContentPage
    {
        #region Templates
        /// <summary>
        /// The lambda runs per created row, so each row gets its own grid and indicator.
        /// </summary>
        private DataTemplate CreateLoadMoreTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(3),
                    HeightRequest = 30,
                    WidthRequest = 30
                };

                var indicator = new LoadMoreIndicator
                {
                    HeightRequest = 30,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 30
                };
                // Running and visibility both follow IsBusy, hiding the spinner when no load is
                // underway.
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: listView));
                indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: listView));
                // Dynamic, so later changes to PrimaryColor recolor it.
                indicator.SetDynamicResource(ActivityIndicator.ColorProperty, "PrimaryColor");

                grid.Children.Add(indicator);
                return grid;
            });
        }
        #endregion
    }
}
