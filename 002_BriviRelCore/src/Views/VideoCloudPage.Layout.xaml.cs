/*
 * Builds the video review page in code: title bar, date and vehicle/channel filters, upload and
 * video lists, and a no-data message.
 */
using System.Collections.Generic;
using BriviRel.Core.Behaviors;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using FFImageLoading.Svg.Forms;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class VideoCloudPage : ContentPage
    {
        public VideoCloudPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prism view-model autowiring is switched off, so the bound command and property names
        /// resolve only once a binding context is set elsewhere.
        /// </summary>
        private void InitializeComponent()
        {
            var valueProgressBarConverter = new ValueProgressBarConverter();
            Resources.Add("DateTimeViewConverter", new DateTimeViewConverter());
            Resources.Add("ValueProgressBarConverter", valueProgressBarConverter);
            Resources.Add("BackgroundSelectedVideoConverter", new BackgroundSelectedVideoConverter());
            Resources.Add("UploadStatusIconConverter", new UploadStatusIconConverter());
            Resources.Add("UploadStatusColorConverter", new UploadStatusColorConverter());
            Resources.Add("UploadTextStatusConverter", new UploadTextStatusConverter());

            // Title bar
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClosePageCommand");
            var closeIcon = new IconView { StyleClass = new List<string> { "TopIconView" } };
            closeIcon.SetValue(IconView.SourceProperty, "ic_close.png");
            closeIcon.GestureRecognizers.Add(closeTap);

            var closeLayout = new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(closeLayout, 0);
            closeLayout.Children.Add(closeIcon);

            var titleLabel = new Label
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                Text = "Xem lại video",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumnSpan(titleLabel, 3);

            var companyIcon = new IconView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                StyleClass = new List<string> { "TopIconView" }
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
            titleBar.Children.Add(titleLabel);
            titleBar.Children.Add(companyIcon);

            // Date range
            dtStart = new DateTimePickerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            dtStart.SetValue(DateTimePickerView.BorderColorProperty, Color.Transparent);
            dtStart.SetBinding(DateTimePickerView.DateSelectedCommandProperty, "DateSelectedCommand");
            dtStart.SetBinding(DateTimePickerView.DateTimeProperty, "DateStart");
            dtStart.SetValue(DateTimePickerView.FontSizeProperty, (double?)13d);
            dtStart.SetDynamicResource(DateTimePickerView.IconColorProperty, "PrimaryColor");
            dtStart.SetValue(DateTimePickerView.PickerModeProperty, PickerMode.Popup);

            var startShadow = new DropShadow { BlurRadius = 2, Offset = new Point(0, 0) };
            ((Xamarin.Forms.Internals.IDynamicResourceHandler)startShadow).SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            var startFrame = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 15,
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                Shadow = startShadow,
                Content = dtStart
            };
            startFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            dtEnd = new DateTimePickerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            dtEnd.SetValue(DateTimePickerView.BorderColorProperty, Color.Transparent);
            dtEnd.SetBinding(DateTimePickerView.DateSelectedCommandProperty, "DateSelectedCommand");
            dtEnd.SetBinding(DateTimePickerView.DateTimeProperty, "DateEnd");
            dtEnd.SetValue(DateTimePickerView.FontSizeProperty, (double?)13d);
            dtEnd.SetDynamicResource(DateTimePickerView.IconColorProperty, "PrimaryColor");
            dtEnd.SetValue(DateTimePickerView.PickerModeProperty, PickerMode.Popup);

            var endShadow = new DropShadow { BlurRadius = 2, Offset = new Point(0, 0) };
            ((Xamarin.Forms.Internals.IDynamicResourceHandler)endShadow).SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            var endFrame = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 15,
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                Shadow = endShadow,
                Content = dtEnd
            };
            Grid.SetColumn(endFrame, 1);
            endFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            var dateGrid = new Grid
            {
                Padding = new Thickness(10),
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 10
            };
            dateGrid.Children.Add(startFrame);
            dateGrid.Children.Add(endFrame);

            // Vehicle selection
            entrySearch = new Entry
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = "Chọn phương tiện",
                VerticalOptions = LayoutOptions.Center
            };
            entrySearch.SetDynamicResource(Entry.PlaceholderColorProperty, "TextPlaceHolderColor");
            entrySearch.SetBinding(Entry.TextProperty, "Vehicle.PrivateCode");
            entrySearch.SetDynamicResource(Entry.TextColorProperty, "TextPrimaryColor");
            entrySearch.Effects.Add(new BorderlessEffect());

            var vehicleArrow = new IconView
            {
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            vehicleArrow.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            vehicleArrow.SetValue(IconView.SourceProperty, "ic_sortdown");

            var vehicleLayoutTap = new TapGestureRecognizer();
            vehicleLayoutTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleCameraCommand");
            var vehicleLayout = new StackLayout
            {
                Padding = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            vehicleLayout.GestureRecognizers.Add(vehicleLayoutTap);
            vehicleLayout.Children.Add(entrySearch);
            vehicleLayout.Children.Add(vehicleArrow);

            var vehicleFrameTap = new TapGestureRecognizer();
            vehicleFrameTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleCameraCommand");
            var vehicleFrame = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 19,
                HeightRequest = 38,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new DropShadow { BlurRadius = 2, Offset = new Point(0, 0), Color = Color.Black },
                Content = vehicleLayout
            };
            Grid.SetColumn(vehicleFrame, 0);
            vehicleFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            vehicleFrame.GestureRecognizers.Add(vehicleFrameTap);

            // Channel selection
            var channelPicker = new Picker
            {
                Title = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "Common_Label_Select_Channel" }).ProvideValue(null),
                HorizontalTextAlignment = TextAlignment.Start,
                ItemDisplayBinding = new Binding("ChannelName"),
                WidthRequest = 120
            };
            channelPicker.SetDynamicResource(Picker.FontSizeProperty, "MyFontSize");
            channelPicker.SetBinding(Picker.ItemsSourceProperty, "ChannelCamera.VehicleChannels");
            channelPicker.SetBinding(Picker.SelectedItemProperty, "SelectedChannel");
            channelPicker.SetDynamicResource(Picker.TitleColorProperty, "PrimaryColor");
            channelPicker.Effects.Add(new BorderlessEffect());

            var channelArrow = new IconView
            {
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            channelArrow.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            channelArrow.SetValue(IconView.SourceProperty, "ic_sortdown");

            var channelGrid = new Grid();
            channelGrid.Children.Add(channelPicker);
            channelGrid.Children.Add(channelArrow);

            var channelFrame = new PancakeView
            {
                Padding = new Thickness(10, 0),
                CornerRadius = 18,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new DropShadow { BlurRadius = 2, Offset = new Point(0, 0), Color = Color.Black },
                Content = channelGrid
            };
            Grid.SetColumn(channelFrame, 1);
            channelFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            // Search button
            var searchIcon = new IconView
            {
                Margin = new Thickness(6),
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");

            var searchShadow = new DropShadow { BlurRadius = 2, Offset = new Point(0, 0) };
            ((Xamarin.Forms.Internals.IDynamicResourceHandler)searchShadow).SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchCommand");
            var searchFrame = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 18,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 35,
                Shadow = searchShadow,
                Content = searchIcon
            };
            Grid.SetColumn(searchFrame, 2);
            searchFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            searchFrame.GestureRecognizers.Add(searchTap);

            var filterGrid = new Grid
            {
                Padding = new Thickness(10),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            filterGrid.Children.Add(vehicleFrame);
            filterGrid.Children.Add(channelFrame);
            filterGrid.Children.Add(searchFrame);

            var filterLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(filterLayout, 0);
            filterLayout.Children.Add(dateGrid);
            filterLayout.Children.Add(filterGrid);

            // Video lists
            var downloadProgress = new ProgressBar
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                ProgressColor = Color.Green
            };
            downloadProgress.SetBinding(VisualElement.IsVisibleProperty, "IsDownloading");
            downloadProgress.SetBinding(ProgressBar.ProgressProperty, new Binding("ProgressValue", converter: valueProgressBarConverter));

            var uploadList = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(uploadList, 1);
            uploadList.SetBinding(BindableLayout.ItemsSourceProperty, "ListVideoUpload");
            BindableLayout.SetItemTemplate(uploadList, new DataTemplate(new UploadVideoItemTemplate { root = this }.LoadDataTemplate));

            var videoList = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(videoList, 1);
            videoList.SetBinding(BindableLayout.ItemsSourceProperty, "VideoItemsSource");
            BindableLayout.SetItemTemplate(videoList, new DataTemplate(new VideoItemTemplate { root = this }.LoadDataTemplate));

            var listLayout = new StackLayout { Padding = new Thickness(10, 0) };
            listLayout.Children.Add(uploadList);
            listLayout.Children.Add(videoList);
            listLayout.Children.Add(new StackLayout());

            var videoScroll = new ScrollView { Content = listLayout };
            Grid.SetRow(videoScroll, 1);

            var videoLayout = new StackLayout();
            videoLayout.Children.Add(downloadProgress);
            videoLayout.Children.Add(videoScroll);

            // Empty state
            var noDataImage = new SvgCachedImage
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 200,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("NoPhotos.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            };

            var noDataLabel = new Label
            {
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "Common_Lable_NotFound" }).ProvideValue(null),
                VerticalTextAlignment = TextAlignment.Center
            };
            noDataLabel.SetDynamicResource(Label.TextColorProperty, "TextPrimaryColor");

            var noDataLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            noDataLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsHasData", converter: (IValueConverter)Application.Current.Resources["InvertBooleanConverter"]));
            noDataLayout.Children.Add(noDataImage);
            noDataLayout.Children.Add(noDataLabel);

            var contentGrid = new Grid();
            Grid.SetRow(contentGrid, 1);
            contentGrid.Children.Add(videoLayout);
            contentGrid.Children.Add(noDataLayout);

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
            bodyGrid.Children.Add(filterLayout);
            bodyGrid.Children.Add(contentGrid);

            var layoutRoot = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                RowSpacing = 0
            };
            layoutRoot.Children.Add(titleBar);
            layoutRoot.Children.Add(bodyGrid);

            root = this;
            ViewModelLocator.SetAutowireViewModel(this, false);
            Content = layoutRoot;
        }
    }
}
