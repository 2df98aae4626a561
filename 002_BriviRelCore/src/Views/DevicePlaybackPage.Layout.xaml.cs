/*
 * Builds the video playback page in code. It names its controls, then nests a title bar, date,
 * vehicle and channel filters, a multi-channel shortcut and a video list with an empty-state view.
 * It binds their values and taps to the binding context's properties and commands.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using Xamarin.Forms.PancakeView;
using FFImageLoading.Svg.Forms;
using BriviRel.Core.Controls;
using BriviRel.Core.Behaviors;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;

namespace BriviRel.Core.Views
{
    public partial class DevicePlaybackPage : ContentPage
    {
        /// <summary>
        /// The pickers, entry and list are created and registered first, so the name scope and
        /// fields point at the same instances that are later placed in the layout.
        /// </summary>
        private void InitializeComponent()
        {
            var startDatePicker = new DateTimePickerView();
            var endDatePicker = new DateTimePickerView();
            var vehicleEntry = new Entry();
            var videoList = new SfListView();

            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("root", this);
            if (StyleId == null)
                StyleId = "root";
            nameScope.RegisterName("dtStart", startDatePicker);
            if (startDatePicker.StyleId == null)
                startDatePicker.StyleId = "dtStart";
            nameScope.RegisterName("dtEnd", endDatePicker);
            if (endDatePicker.StyleId == null)
                endDatePicker.StyleId = "dtEnd";
            nameScope.RegisterName("entrySearch", vehicleEntry);
            if (vehicleEntry.StyleId == null)
                vehicleEntry.StyleId = "entrySearch";
            nameScope.RegisterName("listview", videoList);
            if (videoList.StyleId == null)
                videoList.StyleId = "listview";
            root = this;
            dtStart = startDatePicker;
            dtEnd = endDatePicker;
            entrySearch = vehicleEntry;
            listview = videoList;

            SetValue(Prism.Mvvm.ViewModelLocator.AutowireViewModelProperty, (bool?)false);
            Resources.Add("DateTimeViewConverter", new DateTimeViewConverter());
            Resources.Add("TimeSecondConverter", new TimeSecondConverter());

            var rootGrid = new Grid
            {
                RowSpacing = 0d,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            // Title bar
            var titleGrid = new Grid
            {
                Margin = new Thickness(0d),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                StyleClass = new List<string> { "TitleBarGrid" }
            };
            Grid.SetRow(titleGrid, 0);

            var closeLayout = new StackLayout
            {
                Margin = new Thickness(0d),
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 8d,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(closeLayout, 0);
            var closeIcon = new IconView();
            closeIcon.SetValue(IconView.SourceProperty, "ic_close.png");
            closeIcon.StyleClass = new List<string> { "TopIconView" };
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClosePageCommand");
            closeIcon.GestureRecognizers.Add(closeTap);
            closeLayout.Children.Add(closeIcon);
            titleGrid.Children.Add(closeLayout);

            var titleLabel = new Label
            {
                FontSize = 16d,
                HorizontalOptions = LayoutOptions.Center,
                Text = "Xem lại video",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumnSpan(titleLabel, 3);
            titleGrid.Children.Add(titleLabel);

            var companyIcon = new IconView { HorizontalOptions = LayoutOptions.Center };
            Grid.SetColumn(companyIcon, 2);
            companyIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("UserInfo.CompanyType", converter: (IValueConverter)FindStaticResource("IsCompanyConverter")));
            companyIcon.SetValue(IconView.SourceProperty, "ic_company.png");
            companyIcon.StyleClass = new List<string> { "TopIconView" };
            companyIcon.VerticalOptions = LayoutOptions.EndAndExpand;
            var companyTappedBehavior = new ViewTappedBehavior();
            companyTappedBehavior.SetValue(ViewTappedBehavior.AnimationTypeProperty, global::BriviRel.Core.Behaviors.AnimationType.Scale);
            companyIcon.Behaviors.Add(companyTappedBehavior);
            var companyTap = new TapGestureRecognizer();
            companyTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectCompanyCommand");
            companyIcon.GestureRecognizers.Add(companyTap);
            titleGrid.Children.Add(companyIcon);
            rootGrid.Children.Add(titleGrid);

            // Body
            var bodyGrid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0d,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            Grid.SetRow(bodyGrid, 1);

            var filterLayout = new StackLayout { Spacing = 0d };
            Grid.SetRow(filterLayout, 0);

            // Date range
            var dateGrid = new Grid
            {
                Padding = new Thickness(10d),
                BackgroundColor = (Color)FindStaticResource("PrimaryColor"),
                ColumnSpacing = 10d,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var startDateFrame = new PancakeView
            {
                Padding = new Thickness(0d),
                CornerRadius = new CornerRadius(15d),
                HeightRequest = 30d,
                VerticalOptions = LayoutOptions.Center
            };
            startDateFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            var startDateShadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0d, 0d) };
            ((Xamarin.Forms.Internals.IDynamicResourceHandler)startDateShadow).SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            startDateFrame.Shadow = startDateShadow;
            startDatePicker.SetValue(DateTimePickerView.BorderColorProperty, Color.Transparent);
            startDatePicker.SetBinding(DateTimePickerView.DateSelectedCommandProperty, "DateSelectedCommand");
            startDatePicker.SetBinding(DateTimePickerView.DateTimeProperty, "DateStart");
            startDatePicker.SetValue(DateTimePickerView.FontSizeProperty, (double?)13d);
            startDatePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            startDatePicker.SetDynamicResource(DateTimePickerView.IconColorProperty, "PrimaryColor");
            startDatePicker.SetValue(DateTimePickerView.PickerModeProperty, PickerMode.Popup);
            startDatePicker.VerticalOptions = LayoutOptions.FillAndExpand;
            startDateFrame.Content = startDatePicker;
            dateGrid.Children.Add(startDateFrame);

            var endDateFrame = new PancakeView
            {
                Padding = new Thickness(0d),
                CornerRadius = new CornerRadius(15d),
                HeightRequest = 30d,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(endDateFrame, 1);
            endDateFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            var endDateShadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0d, 0d) };
            ((Xamarin.Forms.Internals.IDynamicResourceHandler)endDateShadow).SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            endDateFrame.Shadow = endDateShadow;
            endDatePicker.SetValue(DateTimePickerView.BorderColorProperty, Color.Transparent);
            endDatePicker.SetBinding(DateTimePickerView.DateSelectedCommandProperty, "DateSelectedCommand");
            endDatePicker.SetBinding(DateTimePickerView.DateTimeProperty, "DateEnd");
            endDatePicker.SetValue(DateTimePickerView.FontSizeProperty, (double?)13d);
            endDatePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            endDatePicker.SetDynamicResource(DateTimePickerView.IconColorProperty, "PrimaryColor");
            endDatePicker.SetValue(DateTimePickerView.PickerModeProperty, PickerMode.Popup);
            endDatePicker.VerticalOptions = LayoutOptions.FillAndExpand;
            endDateFrame.Content = endDatePicker;
            dateGrid.Children.Add(endDateFrame);
            filterLayout.Children.Add(dateGrid);

            // Vehicle, channel and search
            var searchGrid = new Grid
            {
                Padding = new Thickness(10d),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var vehicleFrame = new PancakeView
            {
                Padding = new Thickness(0d),
                CornerRadius = new CornerRadius(19d),
                HeightRequest = 38d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0d, 0d), Color = Color.Black }
            };
            Grid.SetColumn(vehicleFrame, 0);
            vehicleFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            var vehicleFrameTap = new TapGestureRecognizer();
            vehicleFrameTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleCameraCommand");
            vehicleFrame.GestureRecognizers.Add(vehicleFrameTap);

            var vehicleGrid = new Grid
            {
                Padding = new Thickness(10d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var vehicleGridTap = new TapGestureRecognizer();
            vehicleGridTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectVehicleCameraCommand");
            vehicleGrid.GestureRecognizers.Add(vehicleGridTap);

            Grid.SetColumn(vehicleEntry, 0);
            vehicleEntry.FontSize = 14d;
            vehicleEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            vehicleEntry.InputTransparent = true;
            vehicleEntry.Placeholder = "Chọn phương tiện";
            vehicleEntry.SetDynamicResource(Entry.PlaceholderColorProperty, "TextPlaceHolderColor");
            vehicleEntry.SetBinding(Entry.TextProperty, "Vehicle.PrivateCode");
            vehicleEntry.SetDynamicResource(Entry.TextColorProperty, "TextPrimaryColor");
            vehicleEntry.VerticalOptions = LayoutOptions.Center;
            vehicleEntry.Effects.Add(new BorderlessEffect());
            vehicleGrid.Children.Add(vehicleEntry);

            var vehicleDropIcon = new IconView
            {
                HeightRequest = 15d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15d
            };
            Grid.SetColumn(vehicleDropIcon, 1);
            vehicleDropIcon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            vehicleDropIcon.SetValue(IconView.SourceProperty, "ic_sortdown");
            vehicleGrid.Children.Add(vehicleDropIcon);
            vehicleFrame.Content = vehicleGrid;
            searchGrid.Children.Add(vehicleFrame);

            var channelFrame = new PancakeView
            {
                Padding = new Thickness(10d, 0d),
                CornerRadius = new CornerRadius(18d),
                HeightRequest = 35d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0d, 0d), Color = Color.Black }
            };
            Grid.SetColumn(channelFrame, 1);
            channelFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            var channelGrid = new Grid();
            var channelPicker = new Picker
            {
                Title = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "Common_Label_Select_Channel" }).ProvideValue(null),
                HorizontalTextAlignment = TextAlignment.Start,
                ItemDisplayBinding = new Binding("ChannelName"),
                WidthRequest = 120d
            };
            channelPicker.SetDynamicResource(Picker.FontSizeProperty, "MyFontSize");
            channelPicker.SetBinding(Picker.ItemsSourceProperty, "ChannelCamera.VehicleChannels");
            channelPicker.SetBinding(Picker.SelectedItemProperty, "SelectedChannel");
            channelPicker.SetDynamicResource(Picker.TitleColorProperty, "PrimaryColor");
            channelPicker.Effects.Add(new BorderlessEffect());
            channelGrid.Children.Add(channelPicker);

            var channelDropIcon = new IconView
            {
                HeightRequest = 15d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15d
            };
            Grid.SetColumn(channelDropIcon, 1);
            channelDropIcon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            channelDropIcon.SetValue(IconView.SourceProperty, "ic_sortdown");
            channelGrid.Children.Add(channelDropIcon);
            channelFrame.Content = channelGrid;
            searchGrid.Children.Add(channelFrame);

            var searchButton = new PancakeView
            {
                Padding = new Thickness(0d),
                CornerRadius = new CornerRadius(18d),
                HeightRequest = 35d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 35d
            };
            Grid.SetColumn(searchButton, 2);
            searchButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            var searchShadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0d, 0d) };
            ((Xamarin.Forms.Internals.IDynamicResourceHandler)searchShadow).SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            searchButton.Shadow = searchShadow;
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchCommand");
            searchButton.GestureRecognizers.Add(searchTap);

            var searchIcon = new IconView
            {
                Margin = new Thickness(6d),
                HeightRequest = 20d,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20d
            };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");
            searchButton.Content = searchIcon;
            searchGrid.Children.Add(searchButton);
            filterLayout.Children.Add(searchGrid);
            bodyGrid.Children.Add(filterLayout);

            // Multi-channel playback shortcut
            var multiChannelLayout = new StackLayout
            {
                Margin = new Thickness(10d, 0d, 10d, 5d),
                HeightRequest = 25d,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(multiChannelLayout, 1);
            var multiChannelTap = new TapGestureRecognizer();
            multiChannelTap.SetBinding(TapGestureRecognizer.CommandProperty, "WatchMutipleChannelPlaybackCommand");
            multiChannelLayout.GestureRecognizers.Add(multiChannelTap);

            var playFrame = new PancakeView
            {
                BackgroundColor = (Color)FindStaticResource("PrimaryColor"),
                CornerRadius = new CornerRadius(15d),
                HeightRequest = 25d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25d
            };
            var playIcon = new IconView { Foreground = (Color)FindStaticResource("WhiteColor") };
            playIcon.SetValue(IconView.SourceProperty, "ic_play.png");
            playFrame.Content = playIcon;
            multiChannelLayout.Children.Add(playFrame);

            var multiChannelLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Xem nhiều kênh của phương tiện",
                TextColor = (Color)FindStaticResource("PrimaryColor"),
                VerticalOptions = LayoutOptions.Center
            };
            multiChannelLayout.Children.Add(multiChannelLabel);
            bodyGrid.Children.Add(multiChannelLayout);

            // Video list
            var videoGrid = new Grid();
            Grid.SetRow(videoGrid, 2);

            videoList.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(5d, 0d));
            videoList.AutoFitMode = AutoFitMode.DynamicHeight;
            videoList.IsScrollBarVisible = true;
            videoList.ItemSpacing = new Thickness(5d);
            videoList.SetBinding(SfListView.ItemsSourceProperty, new Binding("VideoItemsSource", BindingMode.OneWay));
            videoList.SetBinding(SfListView.SelectedItemProperty, "VideoSlected");
            videoList.SetDynamicResource(SfListView.SelectionBackgroundColorProperty, "BlueColor");
            videoList.SelectionGesture = TouchGesture.Tap;
            videoList.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;
            videoList.SetBinding(SfListView.TapCommandProperty, "VideoItemTapCommand");
            var videoItemLoader = new VideoItemTemplateLoader { root = this };
            var videoItemTemplate = new DataTemplate(videoItemLoader.LoadDataTemplate);
            videoItemLoader.parentValues = new object[] { videoItemTemplate, videoList, videoGrid, bodyGrid, rootGrid, this };
            videoList.ItemTemplate = videoItemTemplate;
            videoGrid.Children.Add(videoList);

            var emptyLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10d,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(emptyLayout, 0);
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("VideoItemsSource", converter: (IValueConverter)FindStaticResource("IsEmptyDataConverter")));

            var emptyImage = new SvgCachedImage
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 200d,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("NoPhotos.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200d
            };
            emptyLayout.Children.Add(emptyImage);

            var emptyLabel = new Label
            {
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "Common_Lable_NotFound" }).ProvideValue(null),
                VerticalTextAlignment = TextAlignment.Center
            };
            emptyLabel.SetDynamicResource(Label.TextColorProperty, "TextPrimaryColor");
            emptyLayout.Children.Add(emptyLabel);
            videoGrid.Children.Add(emptyLayout);
            bodyGrid.Children.Add(videoGrid);
            rootGrid.Children.Add(bodyGrid);

            Content = rootGrid;
        }

        private object FindStaticResource(string key)
        {
            // A page resource is used in preference to an application resource with the same key.
            if (Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A missing key throws, which stops the page from being built.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
