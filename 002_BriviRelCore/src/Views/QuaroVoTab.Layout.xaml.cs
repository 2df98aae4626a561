/*
 * Builds the page entirely in code, with a title bar, vehicle, channel and date filters, a search
 * button, and a video list with a download progress bar and an empty-state overlay.
 */
using System.Collections.Generic;
using BriviRel.Core.Behaviors;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using BriviRel.Core.Interfaces;
using BriviRel.Core.Resx;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using BriviRel.Utilities;
using FFImageLoading.Svg.Forms;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class QuaroVoTab : ContentPage
    {
        /// <summary>
        /// The video item template loader receives the list, its enclosing grids and the page
        /// through parentValues, all created before the template is assigned to the list view.
        /// </summary>
        private void InitializeComponent()
        {
            TapGestureRecognizer CreateTap(string commandPath)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
                return tap;
            }

            DropShadow CreateShadow(string colorKey)
            {
                var shadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0, 0) };
                shadow.SetDynamicResource(DropShadow.ColorProperty, colorKey);
                return shadow;
            }

            string Translate(string key)
            {
                return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
            }

            IconView CreateSortDownIcon()
            {
                var icon = new IconView
                {
                    HeightRequest = 15,
                    WidthRequest = 15,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                icon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
                icon.SetValue(IconView.SourceProperty, "ic_sortdown");
                return icon;
            }

            DateTimePickerView CreateDatePicker(string datePath)
            {
                var picker = new DateTimePickerView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                picker.SetValue(DateTimePickerView.BorderColorProperty, Color.Transparent);
                picker.SetBinding(DateTimePickerView.DateSelectedCommandProperty, "DateSelectedCommand");
                picker.SetBinding(DateTimePickerView.DateTimeProperty, datePath);
                picker.SetValue(DateTimePickerView.FontSizeProperty, (double?)13d);
                picker.SetDynamicResource(DateTimePickerView.IconColorProperty, "PrimaryColor");
                picker.SetValue(DateTimePickerView.PickerModeProperty, PickerMode.Popup);
                return picker;
            }

            PancakeView CreateDatePanel(int column, View content)
            {
                var panel = new PancakeView
                {
                    Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(18),
                    HeightRequest = 35,
                    VerticalOptions = LayoutOptions.Center,
                    Shadow = CreateShadow("BlackColor"),
                    Content = content
                };
                Grid.SetColumn(panel, column);
                panel.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
                return panel;
            }

            root = this;
            Title = "BA Cloud";
            ViewModelLocator.SetAutowireViewModel(this, true);
            BackgroundColor = Color.White;

            Resources.Add("DateTimeViewConverter", new DateTimeViewConverter());
            Resources.Add("ValueProgressBarConverter", new ValueProgressBarConverter());
            Resources.Add("BackgroundSelectedVideoConverter", new BackgroundSelectedVideoConverter());
            Resources.Add("UploadStatusIconConverter", new UploadStatusIconConverter());
            Resources.Add("UploadStatusColorConverter", new UploadStatusColorConverter());
            Resources.Add("UploadTextStatusConverter", new UploadTextStatusConverter());
            Resources.Add("CameraChanelNameConverter", new CameraChanelNameConverter());

            // Title bar
            var closeIcon = new IconView
            {
                StyleClass = new List<string> { "TopIconView" }
            };
            closeIcon.SetValue(IconView.SourceProperty, "ic_close.png");
            closeIcon.GestureRecognizers.Add(CreateTap("ClosePageCommand"));

            var closeLayout = new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeLayout, 0);
            closeLayout.Children.Add(closeIcon);

            title = new Label
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                Text = "BA Cloud",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(title, 1);

            var companyIcon = new IconView
            {
                HorizontalOptions = LayoutOptions.Center,
                StyleClass = new List<string> { "TopIconView" },
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(companyIcon, 2);
            companyIcon.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("UserInfo.CompanyType", converter: (IValueConverter)Application.Current.Resources["IsCompanyConverter"]));
            companyIcon.SetValue(IconView.SourceProperty, "ic_company.png");
            var tappedBehavior = new ViewTappedBehavior();
            tappedBehavior.SetValue(ViewTappedBehavior.AnimationTypeProperty, AnimationType.Scale);
            companyIcon.Behaviors.Add(tappedBehavior);
            companyIcon.GestureRecognizers.Add(CreateTap("SelectCompanyCommand"));

            var titleBar = new Grid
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
            Grid.SetRow(titleBar, 0);
            titleBar.Children.Add(closeLayout);
            titleBar.Children.Add(title);
            titleBar.Children.Add(companyIcon);

            // Vehicle selection
            entrySearch = new Entry
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                VerticalOptions = LayoutOptions.Center
            };
            entrySearch.SetDynamicResource(Entry.PlaceholderColorProperty, "TextPlaceHolderColor");
            entrySearch.SetBinding(Entry.TextProperty, "Vehicle.PrivateCode");
            entrySearch.SetDynamicResource(Entry.TextColorProperty, "TextPrimaryColor");
            entrySearch.Effects.Add(new BorderlessEffect());

            var vehicleContent = new StackLayout
            {
                Padding = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            vehicleContent.GestureRecognizers.Add(CreateTap("SelectVehicleCameraCommand"));
            vehicleContent.Children.Add(entrySearch);
            vehicleContent.Children.Add(CreateSortDownIcon());

            var vehiclePanel = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(19),
                HeightRequest = 38,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0, 0), Color = Color.Black },
                Content = vehicleContent
            };
            vehiclePanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            vehiclePanel.GestureRecognizers.Add(CreateTap("SelectVehicleCameraCommand"));

            // Channel selection
            var channelPicker = new Picker
            {
                Title = Translate("Common_Label_Select_Channel"),
                HorizontalTextAlignment = TextAlignment.Start,
                ItemDisplayBinding = new Binding("Name"),
                WidthRequest = 120
            };
            channelPicker.SetDynamicResource(Picker.FontSizeProperty, "MyFontSize");
            channelPicker.SetBinding(Picker.ItemsSourceProperty, "ListChannel");
            channelPicker.SetBinding(Picker.SelectedItemProperty, "SelectedChannel");
            channelPicker.SetDynamicResource(Picker.TitleColorProperty, "PrimaryColor");
            channelPicker.Effects.Add(new BorderlessEffect());

            var channelGrid = new Grid();
            channelGrid.Children.Add(channelPicker);
            channelGrid.Children.Add(CreateSortDownIcon());

            var channelPanel = new PancakeView
            {
                Padding = new Thickness(10, 0),
                CornerRadius = new CornerRadius(18),
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0, 0), Color = Color.Black },
                Content = channelGrid
            };
            channelPanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            var vehicleRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            vehicleRow.Children.Add(vehiclePanel);
            vehicleRow.Children.Add(channelPanel);

            // Date range and search
            dtStart = CreateDatePicker("FromDate");
            dtEnd = CreateDatePicker("ToDate");

            var searchIcon = new IconView
            {
                Margin = new Thickness(6),
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Center
            };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");

            var searchPanel = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(18),
                HeightRequest = 35,
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Shadow = CreateShadow("BlackColor"),
                Content = searchIcon
            };
            Grid.SetColumn(searchPanel, 2);
            searchPanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            searchPanel.GestureRecognizers.Add(CreateTap("SearchCommand"));

            var dateGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(40) }
                },
                ColumnSpacing = 10
            };
            Grid.SetRow(dateGrid, 1);
            dateGrid.Children.Add(CreateDatePanel(0, dtStart));
            dateGrid.Children.Add(CreateDatePanel(1, dtEnd));
            dateGrid.Children.Add(searchPanel);

            var separator = new BoxView
            {
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = (Color)Application.Current.Resources["TextPlaceHolderColor"],
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(separator, 2);

            var filterGrid = new Grid
            {
                Padding = new Thickness(5),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                RowSpacing = 5
            };
            filterGrid.Children.Add(vehicleRow);
            filterGrid.Children.Add(dateGrid);
            filterGrid.Children.Add(separator);

            // Video list
            var progressBar = new ProgressBar
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                ProgressColor = Color.Green
            };
            progressBar.SetBinding(VisualElement.IsVisibleProperty, "IsDownloading");
            progressBar.SetBinding(ProgressBar.ProgressProperty,
                new Binding("ProgressValue", converter: (IValueConverter)Resources["ValueProgressBarConverter"]));

            listview = new SfListView
            {
                AutoFitMode = AutoFitMode.Height,
                ItemSpacing = new Thickness(10),
                SelectionBackgroundColor = Color.Transparent
            };
            Grid.SetRow(listview, 2);
            listview.SetBinding(SfListView.ItemsSourceProperty, new Binding("VideoItemsSource", BindingMode.TwoWay));

            var listLayout = new StackLayout();
            var listGrid = new Grid
            {
                RowSpacing = 10
            };
            Grid.SetRow(listGrid, 1);

            var bodyGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                RowSpacing = 0
            };
            Grid.SetRow(bodyGrid, 1);

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                RowSpacing = 0
            };

            var itemTemplateLoader = new VideoItemTemplateLoader { root = this };
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, listview, listLayout, listGrid, bodyGrid, rootGrid, this };
            listview.ItemTemplate = itemTemplate;

            listLayout.Children.Add(progressBar);
            listLayout.Children.Add(listview);

            // Empty state
            var emptyImage = new SvgCachedImage
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 200,
                WidthRequest = 200,
                VerticalOptions = LayoutOptions.Center,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("NoPhotos.svg")
            };

            var emptyLabel = new Label
            {
                Text = Translate("Common_Lable_NotFound"),
                VerticalTextAlignment = TextAlignment.Center
            };
            emptyLabel.SetDynamicResource(Label.TextColorProperty, "TextPrimaryColor");

            var emptyLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("VideoItemsSource", converter: (IValueConverter)Application.Current.Resources["IsEmptyDataConverter"]));
            emptyLayout.Children.Add(emptyImage);
            emptyLayout.Children.Add(emptyLabel);

            listGrid.Children.Add(listLayout);
            listGrid.Children.Add(emptyLayout);

            bodyGrid.Children.Add(filterGrid);
            bodyGrid.Children.Add(listGrid);

            rootGrid.Children.Add(titleBar);
            rootGrid.Children.Add(bodyGrid);

            Content = rootGrid;
        }
    }
}
