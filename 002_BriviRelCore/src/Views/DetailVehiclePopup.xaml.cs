/*
 * Builds, in code, a vehicle detail popup anchored to the bottom of the screen, with a header, a
 * favourites list and a collapsible menu of carousels bound to the page's binding context.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using FFImageLoading;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Sharpnado.Presentation.Forms.RenderedViews;
using System.Collections.Generic;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DetailVehiclePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// IsShowMoreMenu swaps between the favourites list with its custom button and the
        /// scrolling menu, and the arrow icon turns 180 degrees while it is false.
        /// </summary>
        private void InitializeComponent()
        {
            root = this;
            var favoritesIssueColorConverter = new FavoritesIssueColorConverter();
            var appResources = Application.Current.Resources;

            Resources = new ResourceDictionary();
            Resources.Add("FavoritesIssueColorConverter", favoritesIssueColorConverter);
            BackgroundClicked += PopupPage_BackgroundClicked;
            BackgroundColor = new Color(1d, 1d, 1d, 0.5647059082984924);
            BackgroundInputTransparent = false;
            CloseWhenBackgroundIsClicked = false;
            Animation = new MoveAnimation
            {
                DurationIn = 0,
                DurationOut = 0,
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Bottom
            };

            var container = new Xamarin.Forms.PancakeView.PancakeView
            {
                CornerRadius = new CornerRadius(10, 10, 0, 0),
                VerticalOptions = LayoutOptions.EndAndExpand,
                Shadow = new Xamarin.Forms.PancakeView.DropShadow
                {
                    BlurRadius = 3f,
                    Offset = new Point(0, 0),
                    Color = Color.Black
                }
            };
            container.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            var mainLayout = new StackLayout { Spacing = 0 };

            // Header
            var headerGrid = new Grid { Padding = new Thickness(10) };
            headerGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.8, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.1, GridUnitType.Star) });

            var moreMenuLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(moreMenuLayout, 0);
            var moreMenuTap = new TapGestureRecognizer();
            moreMenuTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("MoreMenuCommand"));
            moreMenuLayout.GestureRecognizers.Add(moreMenuTap);

            var moreMenuIcon = new IconView
            {
                HeightRequest = 20d,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20d
            };
            moreMenuIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            moreMenuIcon.SetValue(IconView.SourceProperty, "ic_sortdown.png");
            var moreMenuShownTrigger = new DataTrigger(typeof(IconView))
            {
                Binding = new Binding("IsShowMoreMenu"),
                Value = "True"
            };
            moreMenuShownTrigger.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 0d });
            moreMenuIcon.Triggers.Add(moreMenuShownTrigger);
            var moreMenuHiddenTrigger = new DataTrigger(typeof(IconView))
            {
                Binding = new Binding("IsShowMoreMenu"),
                Value = "False"
            };
            moreMenuHiddenTrigger.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 180d });
            moreMenuIcon.Triggers.Add(moreMenuHiddenTrigger);
            moreMenuLayout.Children.Add(moreMenuIcon);
            headerGrid.Children.Add(moreMenuLayout);

            var titleLabel = new Label
            {
                FontSize = (OnIdiom<double>)appResources["MyFontSizeLarge"],
                HorizontalOptions = LayoutOptions.Start,
                Text = "Xem phương tiện",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            headerGrid.Children.Add(titleLabel);

            var closeIcon = new IconView
            {
                HeightRequest = 25d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25d
            };
            Grid.SetColumn(closeIcon, 2);
            closeIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            closeIcon.SetValue(IconView.SourceProperty, "ic_close.png");
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseCommand"));
            closeIcon.GestureRecognizers.Add(closeTap);
            headerGrid.Children.Add(closeIcon);
            mainLayout.Children.Add(headerGrid);

            // Vehicle row
            var vehicleGrid = new Grid { Padding = new Thickness(10) };
            vehicleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.1, GridUnitType.Star) });
            vehicleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });
            vehicleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.4, GridUnitType.Star) });

            var favoriteLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(favoriteLayout, 0);
            var favoriteTap = new TapGestureRecognizer();
            favoriteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("FavoritesCommand"));
            favoriteLayout.GestureRecognizers.Add(favoriteTap);

            var favoriteIcon = new IconView
            {
                HeightRequest = 20d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20d
            };
            favoriteIcon.SetBinding(IconView.ForegroundProperty, new Binding("IsFavorites", converter: favoritesIssueColorConverter));
            favoriteIcon.SetValue(IconView.SourceProperty, "ic_star.png");
            favoriteLayout.Children.Add(favoriteIcon);
            vehicleGrid.Children.Add(favoriteLayout);

            var vehicleNameLabel = new Label
            {
                FontSize = (OnIdiom<double>)appResources["MyFontSizeLarge"],
                HorizontalOptions = LayoutOptions.Start,
                StyleClass = new List<string> { "BoldText" },
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(vehicleNameLabel, 1);
            vehicleNameLabel.SetBinding(Label.TextProperty, new Binding("VehicleName"));
            vehicleGrid.Children.Add(vehicleNameLabel);

            var settingLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(settingLayout, 3);

            var settingFrame = new Frame
            {
                Padding = new Thickness(7),
                BorderColor = Color.FromHex("#CED6E0"),
                CornerRadius = 5f,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(settingFrame, 3);
            settingFrame.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsShowMoreMenu", converter: (IValueConverter)appResources["InvertBooleanConverter"]));

            var settingContent = new StackLayout { Orientation = StackOrientation.Horizontal };
            var settingTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            settingTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateToFavoriteCommand"));
            settingContent.GestureRecognizers.Add(settingTap);

            var settingIcon = new IconView
            {
                Foreground = (Color)appResources["PrimaryColor"],
                HeightRequest = 18d,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 18d
            };
            settingIcon.SetValue(IconView.SourceProperty, "ic_settingfavorites.png");
            settingContent.Children.Add(settingIcon);

            lbSetting = new Label
            {
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "Common_Label_Custom" }).ProvideValue(null),
                TextColor = (Color)appResources["PrimaryColor"],
                VerticalOptions = LayoutOptions.Center
            };
            settingContent.Children.Add(lbSetting);
            settingFrame.Content = settingContent;
            settingLayout.Children.Add(settingFrame);
            vehicleGrid.Children.Add(settingLayout);
            mainLayout.Children.Add(vehicleGrid);

            // Favourite functions
            var listFavourites = new HorizontalListView
            {
                Margin = new Thickness(10, 10, 10, 0),
                CollectionPadding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemHeight = 100d,
                ItemSpacing = 10,
                ItemWidth = 90d,
                ListLayout = HorizontalListViewLayout.Grid,
                SnapStyle = SnapStyle.Center,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            listFavourites.SetBinding(VisualElement.HeightRequestProperty, new Binding("HeightRequest"));
            listFavourites.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsShowMoreMenu", converter: (IValueConverter)appResources["InvertBooleanConverter"]));
            listFavourites.SetBinding(HorizontalListView.ItemsSourceProperty, new Binding("ListFavourites", BindingMode.OneWay));
            listFavourites.SetBinding(HorizontalListView.TapCommandProperty, new Binding("BindingContext.NavigativeCommand", source: root));
            var listFavouritesLoader = new ListFavouritesTemplate { root = this };
            var listFavouritesTemplate = new DataTemplate(listFavouritesLoader.LoadDataTemplate);
            listFavouritesLoader.parentValues = new object[] { listFavouritesTemplate, listFavourites, mainLayout, container, this };
            listFavourites.ItemTemplate = listFavouritesTemplate;
            mainLayout.Children.Add(listFavourites);

            // More menu
            var moreMenuScroll = new ScrollView { Padding = new Thickness(0, 0, 0, 10) };
            moreMenuScroll.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowMoreMenu"));
            var moreMenuContent = new StackLayout { Spacing = 0 };

            // Favourite menu items
            var favouritesPanel = new Xamarin.Forms.PancakeView.PancakeView
            {
                CornerRadius = new CornerRadius(10),
                HeightRequest = 110d
            };
            var favouritesContent = new StackLayout { Spacing = 0 };
            indicatorFavourites = new IndicatorView();
            var favouritesCarousel = new CarouselView
            {
                HeightRequest = 100d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                IndicatorView = indicatorFavourites,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            favouritesCarousel.SetBinding(ItemsView.ItemsSourceProperty, new Binding("FavouriteMenuItems", BindingMode.OneWay));
            var favouriteMenuLoader = new FavouriteMenuTemplate { root = this };
            var favouriteMenuTemplate = new DataTemplate(favouriteMenuLoader.LoadDataTemplate);
            favouriteMenuLoader.parentValues = new object[] { favouriteMenuTemplate, favouritesCarousel, favouritesContent, favouritesPanel, moreMenuContent, moreMenuScroll, mainLayout, container, this };
            favouritesCarousel.ItemTemplate = favouriteMenuTemplate;
            favouritesContent.Children.Add(favouritesCarousel);
            indicatorFavourites.Margin = new Thickness(0, 5, 0, 0);
            favouritesContent.Children.Add(indicatorFavourites);
            favouritesPanel.Content = favouritesContent;
            moreMenuContent.Children.Add(favouritesPanel);

            // Cameras
            var cameraPanel = new Xamarin.Forms.PancakeView.PancakeView { CornerRadius = new CornerRadius(10) };
            cameraPanel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("AllListCamera", BindingMode.TwoWay, (IValueConverter)appResources["HasDataConverter"]));
            var cameraContent = new StackLayout { Spacing = 0 };
            var cameraHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            lblCamera = new Label
            {
                Padding = new Thickness(10),
                StyleClass = new List<string> { "GroupTitleLabel", "BoldText" }
            };
            cameraHeader.Children.Add(lblCamera);
            cameraContent.Children.Add(cameraHeader);
            indicatorCamera = new IndicatorView();
            var cameraCarousel = new CarouselView
            {
                HeightRequest = 100d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                IndicatorView = indicatorCamera,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            cameraCarousel.SetBinding(ItemsView.ItemsSourceProperty, new Binding("AllListCamera", BindingMode.OneWay));
            var cameraLoader = new CameraTemplate { root = this };
            var cameraTemplate = new DataTemplate(cameraLoader.LoadDataTemplate);
            cameraLoader.parentValues = new object[] { cameraTemplate, cameraCarousel, cameraContent, cameraPanel, moreMenuContent, moreMenuScroll, mainLayout, container, this };
            cameraCarousel.ItemTemplate = cameraTemplate;
            cameraContent.Children.Add(cameraCarousel);
            indicatorCamera.Margin = new Thickness(0, 5, 0, 0);
            cameraContent.Children.Add(indicatorCamera);
            cameraPanel.Content = cameraContent;
            moreMenuContent.Children.Add(cameraPanel);

            // Reports
            var reportPanel = new Xamarin.Forms.PancakeView.PancakeView { CornerRadius = new CornerRadius(10) };
            reportPanel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("AllListReport", BindingMode.TwoWay, (IValueConverter)appResources["HasDataConverter"]));
            var reportContent = new StackLayout { Spacing = 0 };
            var reportHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            lblReport = new Label
            {
                Padding = new Thickness(10),
                StyleClass = new List<string> { "GroupTitleLabel", "BoldText" }
            };
            reportHeader.Children.Add(lblReport);
            reportContent.Children.Add(reportHeader);
            indicatorReport = new IndicatorView();
            var reportCarousel = new CarouselView
            {
                HeightRequest = 100d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                IndicatorView = indicatorReport,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            reportCarousel.SetBinding(ItemsView.ItemsSourceProperty, new Binding("AllListReport", BindingMode.OneWay));
            var reportLoader = new ReportTemplate { root = this };
            var reportTemplate = new DataTemplate(reportLoader.LoadDataTemplate);
            reportLoader.parentValues = new object[] { reportTemplate, reportCarousel, reportContent, reportPanel, moreMenuContent, moreMenuScroll, mainLayout, container, this };
            reportCarousel.ItemTemplate = reportTemplate;
            reportContent.Children.Add(reportCarousel);
            indicatorReport.Margin = new Thickness(0, 5, 0, 0);
            reportContent.Children.Add(indicatorReport);
            reportPanel.Content = reportContent;
            moreMenuContent.Children.Add(reportPanel);

            // Features
            var featuresPanel = new Xamarin.Forms.PancakeView.PancakeView { CornerRadius = new CornerRadius(10) };
            featuresPanel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("AllListfeatures", BindingMode.TwoWay, (IValueConverter)appResources["HasDataConverter"]));
            var featuresContent = new StackLayout { Spacing = 0 };
            var featuresHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            lblFeatures = new Label
            {
                Padding = new Thickness(10),
                StyleClass = new List<string> { "GroupTitleLabel", "BoldText" }
            };
            featuresHeader.Children.Add(lblFeatures);
            featuresContent.Children.Add(featuresHeader);
            indicatorFeatures = new IndicatorView();
            var featuresCarousel = new CarouselView
            {
                HeightRequest = 100d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                IndicatorView = indicatorFeatures,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            featuresCarousel.SetBinding(ItemsView.ItemsSourceProperty, new Binding("AllListfeatures", BindingMode.OneWay));
            var featuresLoader = new FeaturesTemplate { root = this };
            var featuresTemplate = new DataTemplate(featuresLoader.LoadDataTemplate);
            featuresLoader.parentValues = new object[] { featuresTemplate, featuresCarousel, featuresContent, featuresPanel, moreMenuContent, moreMenuScroll, mainLayout, container, this };
            featuresCarousel.ItemTemplate = featuresTemplate;
            featuresContent.Children.Add(featuresCarousel);
            indicatorFeatures.Margin = new Thickness(0, 5, 0, 0);
            featuresContent.Children.Add(indicatorFeatures);
            featuresPanel.Content = featuresContent;
            moreMenuContent.Children.Add(featuresPanel);

            moreMenuScroll.Content = moreMenuContent;
            mainLayout.Children.Add(moreMenuScroll);
            container.Content = mainLayout;
            Content = container;
        }
    }
}
