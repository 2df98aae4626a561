/*
 * Builds the vehicle map page in code and binds its map overlays, search and filter bar, buttons,
 * info panel and status list to an autowired view model.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.GoogleMap.Behaviors;
using BriviRel.Core.Views.PartialView;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{
    public partial class OnlinePage : ContentPage
    {
        /// <summary>
        /// Every overlay shares grid row 1 with the map, so children added later draw on top of
        /// earlier ones.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);

            var shadow = new DropShadow { BlurRadius = 3f, Color = Color.Black };
            Resources.Add("shadow", shadow);
            var pancakeStyle = new Style(typeof(PancakeView));
            pancakeStyle.Setters.Add(new Setter { Property = PancakeView.ShadowProperty, Value = shadow });
            Resources.Add(pancakeStyle);

            var hasDataBackgroundColorConverter = new HasDataBackgroundColorConverter();
            var hasDataIconColorConverter = new HasDataIconColorConverter();
            var selectedStatusBackgroundColorConverter = new SelectedStatusBackgroundColorConverter();
            var selectedStatusIconColorConverter = new SelectedStatusIconColorConverter();
            Resources.Add("HasDataBackgroundColorConverter", hasDataBackgroundColorConverter);
            Resources.Add("HasDataIconColorConverter", hasDataIconColorConverter);
            Resources.Add("SelectedStatusBackgroundColorConverter", selectedStatusBackgroundColorConverter);
            Resources.Add("SelectedStatusIconColorConverter", selectedStatusIconColorConverter);

            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition());
            rootGrid.Children.Add(new TitleBarView());

            // Map
            googleMap = new Map();
            Grid.SetRow(googleMap, 1);
            googleMap.SetBinding(Map.MapTypeProperty, "MapType");
            var polygonsBehavior = new BindingPolygonsBehavior();
            polygonsBehavior.SetBinding(BindingPolygonsBehavior.ValueProperty, "Polygons");
            googleMap.Behaviors.Add(polygonsBehavior);
            var polylinesBehavior = new BindingPolylinesBehavior();
            polylinesBehavior.SetBinding(BindingPolylinesBehavior.ValueProperty, "Polylines");
            googleMap.Behaviors.Add(polylinesBehavior);
            var pinsBehavior = new BindingPinsBehavior();
            pinsBehavior.SetBinding(BindingPinsBehavior.ValueProperty, "Pins");
            googleMap.Behaviors.Add(pinsBehavior);
            var cameraIdledBehavior = new CameraIdledToCommandBehavior();
            cameraIdledBehavior.SetBinding(EventToCommandBehaviorBase.CommandProperty, "CameraIdledCommand");
            googleMap.Behaviors.Add(cameraIdledBehavior);
            rootGrid.Children.Add(googleMap);

            // Search bar with group and status filters
            var searchBar = new StackLayout
            {
                Margin = new Thickness(10),
                Padding = new Thickness(5, 0),
                HeightRequest = 45,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(searchBar, 1);

            var searchBox = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(22),
                HeightRequest = 45,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            searchBox.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            var selectVehicleTap = new TapGestureRecognizer();
            selectVehicleTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleCommand");
            searchBox.GestureRecognizers.Add(selectVehicleTap);

            var searchContent = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            var searchIconBox = new PancakeView
            {
                CornerRadius = new CornerRadius(22),
                HeightRequest = 45,
                WidthRequest = 45
            };
            searchIconBox.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            var searchIcon = new IconView
            {
                Margin = new Thickness(13),
                HeightRequest = 20,
                WidthRequest = 20
            };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");
            searchIconBox.Content = searchIcon;
            searchContent.Children.Add(searchIconBox);

            entrySearch = new Entry
            {
                FontSize = 14,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                VerticalOptions = LayoutOptions.Center
            };
            entrySearch.SetDynamicResource(Entry.PlaceholderColorProperty, "TextPlaceHolderColor");
            entrySearch.SetBinding(Entry.TextProperty, "CarSearch");
            entrySearch.SetDynamicResource(Entry.TextColorProperty, "TextPrimaryColor");
            entrySearch.Effects.Add(new BorderlessEffect());
            searchContent.Children.Add(entrySearch);
            searchBox.Content = searchContent;
            searchBar.Children.Add(searchBox);

            var vehicleGroupButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(22),
                HeightRequest = 45,
                WidthRequest = 45
            };
            vehicleGroupButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("VehicleGroups", converter: hasDataBackgroundColorConverter));
            vehicleGroupButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("UserInfo.UserType", converter: (IValueConverter)Application.Current.Resources["IsSpecialUserConverter"]));
            var vehicleGroupTap = new TapGestureRecognizer();
            vehicleGroupTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleGroupCommand");
            vehicleGroupButton.GestureRecognizers.Add(vehicleGroupTap);
            var vehicleGroupIcon = new IconView
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            vehicleGroupIcon.SetBinding(IconView.ForegroundProperty, new Binding("VehicleGroups", converter: hasDataIconColorConverter));
            vehicleGroupIcon.SetValue(IconView.SourceProperty, "ic_doublevehicle.png");
            vehicleGroupButton.Content = vehicleGroupIcon;
            searchBar.Children.Add(vehicleGroupButton);

            var statusFilterButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(22),
                HeightRequest = 45,
                WidthRequest = 45
            };
            statusFilterButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("VehicleStatusSelected", converter: selectedStatusBackgroundColorConverter));
            var statusFilterTap = new TapGestureRecognizer();
            statusFilterTap.Tapped += FilterStatusCar;
            statusFilterButton.GestureRecognizers.Add(statusFilterTap);
            var statusFilterIcon = new IconView
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            statusFilterIcon.SetBinding(IconView.ForegroundProperty, new Binding("VehicleStatusSelected", converter: selectedStatusIconColorConverter));
            statusFilterIcon.SetValue(IconView.SourceProperty, "ic_filter.png");
            statusFilterButton.Content = statusFilterIcon;
            searchBar.Children.Add(statusFilterButton);
            rootGrid.Children.Add(searchBar);

            // Map control buttons
            BoxControls = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(BoxControls, 1);

            btnDirectvehicleOnline = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(22),
                HeightRequest = 45,
                WidthRequest = 45
            };
            btnDirectvehicleOnline.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            var directionTap = new TapGestureRecognizer();
            directionTap.SetBinding(TapGestureRecognizer.CommandProperty, "PushDirectionPageCommand");
            btnDirectvehicleOnline.GestureRecognizers.Add(directionTap);
            var directionIcon = new IconView
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            directionIcon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            directionIcon.SetValue(IconView.SourceProperty, "direction.png");
            btnDirectvehicleOnline.Content = directionIcon;
            BoxControls.Children.Add(btnDirectvehicleOnline);

            var myLocationButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(22),
                HeightRequest = 45,
                WidthRequest = 45
            };
            myLocationButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            var myLocationTap = new TapGestureRecognizer();
            myLocationTap.Tapped += GetMylocation;
            myLocationButton.GestureRecognizers.Add(myLocationTap);
            var myLocationIcon = new IconView
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            myLocationIcon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            myLocationIcon.SetValue(IconView.SourceProperty, "ic_vector.png");
            myLocationButton.Content = myLocationIcon;
            BoxControls.Children.Add(myLocationButton);

            var mapTypeButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(22),
                HeightRequest = 45,
                WidthRequest = 45
            };
            mapTypeButton.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundMapType");
            var mapTypeTap = new TapGestureRecognizer();
            mapTypeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeMapTypeCommand");
            mapTypeButton.GestureRecognizers.Add(mapTypeTap);
            var mapTypeIcon = new IconView
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            mapTypeIcon.SetBinding(IconView.ForegroundProperty, "ColorMapType");
            mapTypeIcon.SetValue(IconView.SourceProperty, "ic_map_type.png");
            mapTypeButton.Content = mapTypeIcon;
            BoxControls.Children.Add(mapTypeButton);

            var settingsButton = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(22),
                HeightRequest = 45,
                WidthRequest = 45
            };
            settingsButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            settingsButton.SetBinding(VisualElement.IsVisibleProperty, "IsShowConfigLanmark");
            var settingsTap = new TapGestureRecognizer();
            settingsTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateToSettingsCommand");
            settingsButton.GestureRecognizers.Add(settingsTap);
            var settingsIcon = new IconView
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            settingsIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            settingsIcon.SetValue(IconView.SourceProperty, "ic_settings.png");
            settingsButton.Content = settingsIcon;
            BoxControls.Children.Add(settingsButton);
            rootGrid.Children.Add(BoxControls);

            // Vehicle details panel
            boxInfo = new OnlineCarInfoView
            {
                HeightRequest = 220,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(boxInfo, 1);
            boxInfo.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 10, 0, 0));
            boxInfo.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            boxInfo.SetValue(PancakeView.CornerRadiusProperty, new CornerRadius(20, 20, 0, 0));
            rootGrid.Children.Add(boxInfo);

            // Vehicle status list
            boxStatusVehicle = new Grid();
            Grid.SetRow(boxStatusVehicle, 1);
            boxStatusVehicle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            boxStatusVehicle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            gapStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(gapStack, 0);
            var hideStatusSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            hideStatusSwipe.Swiped += SwipeGestureBoxStatus;
            gapStack.GestureRecognizers.Add(hideStatusSwipe);
            var hideStatusTap = new TapGestureRecognizer();
            hideStatusTap.Tapped += TappedHidenBoxStatus;
            gapStack.GestureRecognizers.Add(hideStatusTap);
            boxStatusVehicle.Children.Add(gapStack);

            var statusFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 0f,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(statusFrame, 1);
            statusFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");

            var statusGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            statusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            lvStatusCar = new Syncfusion.ListView.XForms.SfListView
            {
                Margin = new Thickness(0),
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.Height,
                ItemSpacing = new Thickness(0)
            };
            lvStatusCar.ItemTapped += TapStatusVehicel;
            lvStatusCar.SetDynamicResource(Syncfusion.ListView.XForms.SfListView.SelectionBackgroundColorProperty, "TextPlaceHolderColor");
            var statusItemTemplate = new DataTemplate();
            var statusItemTemplateLoader = new StatusCarItemTemplate
            {
                parentValues = new object[] { statusItemTemplate, lvStatusCar, statusGrid, statusFrame, boxStatusVehicle, rootGrid, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)statusItemTemplate).LoadTemplate = statusItemTemplateLoader.LoadDataTemplate;
            lvStatusCar.ItemTemplate = statusItemTemplate;
            statusGrid.Children.Add(lvStatusCar);
            statusFrame.Content = statusGrid;
            boxStatusVehicle.Children.Add(statusFrame);
            rootGrid.Children.Add(boxStatusVehicle);

            Content = rootGrid;
        }
    }
}
