/*
 * Builds in code a page with a label bound to the context's Vehicle.PrivateCode above a Google
 * map. When the binding context is a RouteViewModel, each change of its Route redraws the map on
 * the main thread as one polyline, and the camera is fitted to the route.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core.Views
{
    /// <summary>The route tab of the main page: the chosen vehicle's name and its route of the day on the map (RouteViewModel).</summary>
    public class RoutePage : ContentPage
    {
        private readonly Map map = new Map();
        private RouteViewModel viewModel;

        public RoutePage()
        {
            Title = MobileResource.Route_Label_TilePage;
            IconImageSource = "ic_route.png";
            NavigationPage.SetHasNavigationBar(this, false);
            var vehicleName = new Label { Margin = new Thickness(10), StyleClass = new List<string> { "BoldText" } };
            vehicleName.SetBinding(Label.TextProperty, "Vehicle.PrivateCode");
            var layout = new Grid { RowSpacing = 0 };
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The label's row sizes to its text, and the map fills the rest of the height.
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            layout.Children.Add(vehicleName, 0, 0);
            layout.Children.Add(map, 0, 1);
            Content = layout;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (viewModel != null)
            {
                // Unhooking the old model stops a replaced context from still redrawing this map.
                viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
            // A context that is not a RouteViewModel leaves viewModel null, so no route is drawn.
            viewModel = BindingContext as RouteViewModel;
            if (viewModel != null)
            {
                viewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RouteViewModel.Route))
            {
                // The route is read here and passed to the main thread, where the map is changed.
                var route = viewModel.Route;
                Device.BeginInvokeOnMainThread(() => ShowRoute(route));
            }
        }

        /// <summary>Draws the route as one line and fits the map to it; a line needs two points.</summary>
        private void ShowRoute(List<Position> route)
        {
            // Clearing comes before the count check, so an empty or one-point route leaves the map
            // with no line at all.
            map.Polylines.Clear();
            if (route.Count < 2)
            {
                return;
            }
            var line = new Polyline { StrokeWidth = 3f };
            foreach (var position in route)
            {
                line.Positions.Add(position);
            }
            map.Polylines.Add(line);
            // Fits the camera to the bounds GeoHelper.FromPositions gives for the route, with a
            // padding of 40.
            map.MoveCamera(CameraUpdateFactory.NewBounds(GeoHelper.FromPositions(route), 40));
        }
    }
}
