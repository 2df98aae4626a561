/*
 * Builds the page's view tree in code, binding taps, text and the chart list to view-model
 * commands and properties by name.
 */
using System.Collections.Generic;
using BriviRel.Core.Behaviors;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class CameraTimeChartPage : ContentPage
    {
        /// <summary>
        /// Turns off Prism view-model autowiring, so the BindingContext must be set elsewhere for
        /// these bindings to resolve.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)false);

            var busyStyle = new Style(typeof(SfBusyIndicator));
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.AnimationTypeProperty, Value = AnimationTypes.Cupertino });
            busyStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.EnableAnimationProperty, Value = true });
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.TextColorProperty, Value = Color.Black });
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.ViewBoxHeightProperty, Value = 50 });
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.ViewBoxWidthProperty, Value = 50 });
            busyStyle.Setters.Add(new Setter { Property = SfBusyIndicator.DurationProperty, Value = 0.8f });
            Resources.Add(busyStyle);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            // Title bar
            var titleBarGrid = new Grid
            {
                Margin = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                StyleClass = new List<string> { "TitleBarGrid" }
            };
            Grid.SetRow(titleBarGrid, 0);

            var closeStack = new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(closeStack, 0);
            var closeIcon = new IconView { StyleClass = new List<string> { "TopIconView" } };
            closeIcon.SetValue(IconView.SourceProperty, "ic_close.png");
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClosePageCommand");
            closeIcon.GestureRecognizers.Add(closeTap);
            closeStack.Children.Add(closeIcon);
            titleBarGrid.Children.Add(closeStack);

            var titleLabel = new Label
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                Text = "Xem lại video",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumnSpan(titleLabel, 3);
            titleBarGrid.Children.Add(titleLabel);

            var companyIcon = new IconView
            {
                HorizontalOptions = LayoutOptions.Center,
                StyleClass = new List<string> { "TopIconView" },
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(companyIcon, 2);
            companyIcon.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("UserInfo.CompanyType", converter: (IValueConverter)Application.Current.Resources["IsCompanyConverter"]));
            companyIcon.SetValue(IconView.SourceProperty, "ic_company.png");
            var companyTappedBehavior = new ViewTappedBehavior();
            companyTappedBehavior.SetValue(ViewTappedBehavior.AnimationTypeProperty, AnimationType.Scale);
            companyIcon.Behaviors.Add(companyTappedBehavior);
            var companyTap = new TapGestureRecognizer();
            companyTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectCompanyCommand");
            companyIcon.GestureRecognizers.Add(companyTap);
            titleBarGrid.Children.Add(companyIcon);

            mainGrid.Children.Add(titleBarGrid);

            // Content
            var contentGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            Grid.SetRow(contentGrid, 1);

            var headerStack = new StackLayout { Padding = new Thickness(10) };
            Grid.SetRow(headerStack, 0);

            var searchGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            // Vehicle selection
            var vehiclePancake = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 19,
                HeightRequest = 38,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0, 0), Color = Color.Black }
            };
            vehiclePancake.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            var vehiclePancakeTap = new TapGestureRecognizer();
            vehiclePancakeTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleCameraCommand");
            vehiclePancake.GestureRecognizers.Add(vehiclePancakeTap);

            var vehicleStack = new StackLayout
            {
                Padding = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var vehicleStackTap = new TapGestureRecognizer();
            vehicleStackTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleCameraCommand");
            vehicleStack.GestureRecognizers.Add(vehicleStackTap);

            entrySearch = new Entry
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = new TranslateResourceExtension { Text = "Online_Label_SeachVehicle2" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center
            };
            entrySearch.SetDynamicResource(Entry.PlaceholderColorProperty, "TextPlaceHolderColor");
            entrySearch.SetBinding(Entry.TextProperty, "LstVehicleView");
            entrySearch.SetDynamicResource(Entry.TextColorProperty, "TextPrimaryColor");
            entrySearch.Effects.Add(new BorderlessEffect());
            vehicleStack.Children.Add(entrySearch);

            var sortIcon = new IconView
            {
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            sortIcon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            sortIcon.SetValue(IconView.SourceProperty, "ic_sortdown");
            vehicleStack.Children.Add(sortIcon);

            vehiclePancake.Content = vehicleStack;
            searchGrid.Children.Add(vehiclePancake);

            // Date selection
            var dateShadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0, 0) };
            ((IDynamicResourceHandler)dateShadow).SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            var datePancake = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 19,
                HeightRequest = 38,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 120,
                Shadow = dateShadow
            };
            Grid.SetColumn(datePancake, 1);
            datePancake.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            var dateStack = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var dateTap = new TapGestureRecognizer();
            dateTap.SetBinding(TapGestureRecognizer.CommandProperty, "PushToFromDatePageCommand");
            dateStack.GestureRecognizers.Add(dateTap);

            var dateEntry = new Entry
            {
                FontSize = (double)Application.Current.Resources["FontSize12"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = new TranslateResourceExtension { Text = "Common_Label_DatePicker" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center
            };
            dateEntry.SetBinding(Entry.TextProperty,
                new Binding("SelectedDate", converter: (IValueConverter)Application.Current.Resources["DateConverter"]));
            dateEntry.Effects.Add(new BorderlessEffect());
            dateStack.Children.Add(dateEntry);

            var calendarIcon = new IconView
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            calendarIcon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            calendarIcon.SetValue(IconView.SourceProperty, "ic_calendar.png");
            dateStack.Children.Add(calendarIcon);

            datePancake.Content = dateStack;
            searchGrid.Children.Add(datePancake);

            // Search button
            var searchShadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0, 0) };
            ((IDynamicResourceHandler)searchShadow).SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            var searchPancake = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 18,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 35,
                Shadow = searchShadow
            };
            Grid.SetColumn(searchPancake, 2);
            searchPancake.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchCommand");
            searchPancake.GestureRecognizers.Add(searchTap);

            var searchIcon = new IconView
            {
                Margin = new Thickness(6),
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");
            searchPancake.Content = searchIcon;
            searchGrid.Children.Add(searchPancake);

            headerStack.Children.Add(searchGrid);

            var primaryColor = (Color)Application.Current.Resources["PrimaryColor"];

            headerStack.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "Thiết bị không ghi video khi phương tiện tắt máy",
                TextColor = primaryColor,
                VerticalOptions = LayoutOptions.Center
            });

            // Legend
            var legendStack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 20 };

            var videoLegendStack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 10 };
            videoLegendStack.Children.Add(new PancakeView
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#FF8A00"),
                CornerRadius = 8,
                HeightRequest = 14,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 14
            });
            videoLegendStack.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "Thời gian có video",
                TextColor = primaryColor,
                VerticalOptions = LayoutOptions.Center
            });
            legendStack.Children.Add(videoLegendStack);

            var savedLegendStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(savedLegendStack, 1);
            savedLegendStack.Children.Add(new PancakeView
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#18A0FB"),
                CornerRadius = 8,
                HeightRequest = 14,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 14
            });
            savedLegendStack.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "Thời gian có video đã lưu",
                TextColor = primaryColor,
                VerticalOptions = LayoutOptions.Center
            });
            legendStack.Children.Add(savedLegendStack);

            headerStack.Children.Add(legendStack);
            contentGrid.Children.Add(headerStack);

            // Hour scale
            var hourFlex = new FlexLayout
            {
                Padding = new Thickness(10, 0),
                AlignItems = FlexAlignItems.Start,
                BackgroundColor = Color.FromHex("#E0F4FF"),
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                JustifyContent = FlexJustify.SpaceBetween,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(hourFlex, 1);
            foreach (var hour in new[] { "0H", "6H", "12H", "18H", "24H" })
            {
                hourFlex.Children.Add(new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Text = hour,
                    TextColor = primaryColor,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                });
            }
            contentGrid.Children.Add(hourFlex);

            // Chart list
            listview = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                IsScrollBarVisible = true,
                SelectionBackgroundColor = Color.Transparent,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None
            };
            Grid.SetRow(listview, 2);
            listview.SetBinding(SfListView.ItemsSourceProperty, "ChartItemsSource", BindingMode.OneWay);
            listview.SetBinding(SfListView.TapCommandProperty, "GotoResreamTabCommand");

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ChartItemTemplate();
            itemTemplateLoader.parentValues = new object[] { itemTemplate, listview, contentGrid, mainGrid, this };
            itemTemplateLoader.root = this;
            ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            listview.ItemTemplate = itemTemplate;
            contentGrid.Children.Add(listview);

            var busyIndicator = new SfBusyIndicator();
            Grid.SetRowSpan(busyIndicator, 3);
            busyIndicator.SetBinding(SfBusyIndicator.IsBusyProperty, "IsBusy");
            contentGrid.Children.Add(busyIndicator);

            mainGrid.Children.Add(contentGrid);

            root = this;
            Content = mainGrid;
        }
    }
}
