/*
 * Builds the behaviour report page in code: title bar, start and end date pickers, toolbar
 * buttons, and a list that swaps with a not-found message via HasData.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DriverBehaviorDetailReportPage : ContentPage
    {
        private DriverBehaviorDetailReportPage root;
        private DateTimePickerView dtStart;
        private DateTimePickerView dtEnd;
        private PancakeView btnLayout;
        private SfListView listview;

        /// <summary>
        /// Creates and registers the named fields first, so the layout below can place these
        /// instances.
        /// </summary>
        private void InitializeComponent()
        {
            root = this;
            dtStart = new DateTimePickerView();
            dtEnd = new DateTimePickerView();
            btnLayout = new PancakeView();
            listview = new SfListView();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("root", this);
            StyleId = StyleId ?? "root";
            nameScope.RegisterName("dtStart", dtStart);
            dtStart.StyleId = dtStart.StyleId ?? "dtStart";
            nameScope.RegisterName("dtEnd", dtEnd);
            dtEnd.StyleId = dtEnd.StyleId ?? "dtEnd";
            nameScope.RegisterName("btnLayout", btnLayout);
            btnLayout.StyleId = btnLayout.StyleId ?? "btnLayout";
            nameScope.RegisterName("listview", listview);
            listview.StyleId = listview.StyleId ?? "listview";

            BackgroundColor = (Color)Application.Current.Resources["WhiteColor"];
            Resources.Add("AICamVerifyStatusConverter", new AICamVerifyStatusConverter());
            Resources.Add("AICamBehaviorConverter", new AICamBehaviorConverter());
            Resources.Add("UnixTimeToDateTimeConverter", new UnixTimeToDateTimeConverter());

            // Title bar
            var titleGrid = new Grid
            {
                Margin = new Thickness(0, 0, 35, 0),
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var closeImage = new CachedImage
            {
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.Start,
                Source = "ic_close.png",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(closeImage, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClosePageCommand");
            closeImage.GestureRecognizers.Add(closeTap);
            titleGrid.Children.Add(closeImage);

            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = "Báo cáo chi tiết hành vi",
                TextColor = (Color)Application.Current.Resources["WhiteColor"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleGrid.Children.Add(titleLabel);

            NavigationPage.SetTitleView(this, titleGrid);

            var mainGrid = new Grid { RowSpacing = 10 };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Date range
            var dateGrid = new Grid
            {
                Padding = new Thickness(10),
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                ColumnSpacing = 10
            };
            Grid.SetRow(dateGrid, 0);
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var startShadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0, 0) };
            startShadow.SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            var startFrame = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 15,
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                Shadow = startShadow
            };
            startFrame.SetDynamicResource(BackgroundColorProperty, "WhiteColor");

            dtStart.SetValue(DateTimePickerView.BorderColorProperty, Color.Transparent);
            dtStart.SetBinding(DateTimePickerView.DateSelectedCommandProperty, "DateSelectedCommand");
            dtStart.SetBinding(DateTimePickerView.DateTimeProperty, "DateStart");
            dtStart.SetValue(DateTimePickerView.FontSizeProperty, (double?)13d);
            dtStart.HorizontalOptions = LayoutOptions.FillAndExpand;
            dtStart.SetDynamicResource(DateTimePickerView.IconColorProperty, "PrimaryColor");
            dtStart.SetValue(DateTimePickerView.PickerModeProperty, PickerMode.Popup);
            dtStart.VerticalOptions = LayoutOptions.FillAndExpand;
            startFrame.Content = dtStart;
            dateGrid.Children.Add(startFrame);

            var endShadow = new DropShadow { BlurRadius = 2f, Offset = new Point(0, 0) };
            endShadow.SetDynamicResource(DropShadow.ColorProperty, "BlackColor");
            var endFrame = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = 15,
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                Shadow = endShadow
            };
            Grid.SetColumn(endFrame, 1);
            endFrame.SetDynamicResource(BackgroundColorProperty, "WhiteColor");

            dtEnd.SetValue(DateTimePickerView.BorderColorProperty, Color.Transparent);
            dtEnd.SetBinding(DateTimePickerView.DateSelectedCommandProperty, "DateSelectedCommand");
            dtEnd.SetBinding(DateTimePickerView.DateTimeProperty, "DateEnd");
            dtEnd.SetValue(DateTimePickerView.FontSizeProperty, (double?)13d);
            dtEnd.HorizontalOptions = LayoutOptions.FillAndExpand;
            dtEnd.SetDynamicResource(DateTimePickerView.IconColorProperty, "PrimaryColor");
            dtEnd.SetValue(DateTimePickerView.PickerModeProperty, PickerMode.Popup);
            dtEnd.VerticalOptions = LayoutOptions.FillAndExpand;
            endFrame.Content = dtEnd;
            dateGrid.Children.Add(endFrame);

            mainGrid.Children.Add(dateGrid);

            // Driver, search, filter and template
            var toolbar = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["WhiteColor"],
                HeightRequest = 40,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            Grid.SetRow(toolbar, 1);

            var driverFrame = new Frame
            {
                Margin = new Thickness(10, 0, 0, 0),
                Padding = new Thickness(10, 0, 0, 0),
                BorderColor = (Color)Application.Current.Resources["GrayColor2"],
                CornerRadius = 20f,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center
            };
            var driverTap = new TapGestureRecognizer();
            driverTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectDriverCommand");
            driverFrame.GestureRecognizers.Add(driverTap);

            var driverGrid = new Grid { InputTransparent = true };
            driverGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            driverGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var driverEntry = new Entry
            {
                FontSize = (double)Application.Current.Resources["FontSize13"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                IsReadOnly = true,
                Placeholder = "Chọn lái xe",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(driverEntry, 0);
            driverEntry.SetBinding(Entry.TextProperty, "SelectedDriverText");
            driverEntry.Effects.Add(new BorderlessEffect());
            driverGrid.Children.Add(driverEntry);

            var sortIcon = new IconView
            {
                Margin = new Thickness(0, 0, 10, 0),
                Foreground = (Color)Application.Current.Resources["BlackColor"],
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            Grid.SetColumn(sortIcon, 1);
            sortIcon.SetValue(IconView.SourceProperty, "ic_sortdown.png");
            driverGrid.Children.Add(sortIcon);

            driverFrame.Content = driverGrid;
            toolbar.Children.Add(driverFrame);

            var searchLayout = new StackLayout
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            var searchButton = new PancakeView
            {
                CornerRadius = 22,
                HeightRequest = 40,
                WidthRequest = 40
            };
            searchButton.SetDynamicResource(BackgroundColorProperty, "PrimaryColor");
            var searchTap = new TapGestureRecognizer();
            searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchDataCommand");
            searchButton.GestureRecognizers.Add(searchTap);
            var searchIcon = new IconView { Margin = new Thickness(10) };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");
            searchButton.Content = searchIcon;
            searchLayout.Children.Add(searchButton);
            toolbar.Children.Add(searchLayout);

            var filterLayout = new StackLayout
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            var filterButton = new PancakeView
            {
                CornerRadius = 22,
                HeightRequest = 40,
                WidthRequest = 40
            };
            filterButton.SetDynamicResource(BackgroundColorProperty, "PrimaryColor");
            var filterTap = new TapGestureRecognizer();
            filterTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenFilterPageCommand");
            filterButton.GestureRecognizers.Add(filterTap);
            var filterIcon = new IconView { Margin = new Thickness(10) };
            filterIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            filterIcon.SetValue(IconView.SourceProperty, "ic_filter.png");
            filterButton.Content = filterIcon;
            filterLayout.Children.Add(filterButton);
            toolbar.Children.Add(filterLayout);

            var templateLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 10, 0),
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            btnLayout.SetDynamicResource(BackgroundColorProperty, "PrimaryColor");
            btnLayout.CornerRadius = 22;
            btnLayout.HeightRequest = 40;
            btnLayout.WidthRequest = 40;
            btnLayout.Shadow = new DropShadow { BlurRadius = 1f, Color = Color.Black };
            var templateTap = new TapGestureRecognizer();
            templateTap.Tapped += TapGestureRecognizer_Tapped;
            btnLayout.GestureRecognizers.Add(templateTap);
            var templateIcon = new IconView { Margin = new Thickness(10) };
            templateIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            templateIcon.SetValue(IconView.SourceProperty, "ic_chose_template.png");
            btnLayout.Content = templateIcon;
            templateLayout.Children.Add(btnLayout);
            toolbar.Children.Add(templateLayout);

            mainGrid.Children.Add(toolbar);

            // Behaviour list
            var listGrid = new Grid();
            Grid.SetRow(listGrid, 2);

            listview.Padding = new Thickness(5, 0);
            listview.AutoFitMode = AutoFitMode.DynamicHeight;
            listview.IsScrollBarVisible = true;
            listview.SetBinding(IsVisibleProperty, "HasData");
            listview.ItemSpacing = new Thickness(5);
            listview.SetBinding(SfListView.ItemsSourceProperty, new Binding("ListVehiceBehaviorImage", BindingMode.OneWay));
            listview.SetBinding(SfListView.SelectedItemProperty, "BehaviorImageSelected");
            listview.SetDynamicResource(SfListView.SelectionBackgroundColorProperty, "BlueColor");
            listview.SelectionGesture = TouchGesture.Tap;
            listview.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;
            listview.SetBinding(SfListView.TapCommandProperty, "DetailRowSelectedCommand");

            var itemTemplateLoader = new BehaviorItemTemplate { root = this };
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, listview, listGrid, mainGrid, this };
            listview.ItemTemplate = itemTemplate;
            listGrid.Children.Add(listview);

            var emptyLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(emptyLayout, 0);
            emptyLayout.SetBinding(IsVisibleProperty, new Binding("HasData", converter: (IValueConverter)Application.Current.Resources["InvertBooleanConverter"]));

            var noPhotosImage = new SvgCachedImage
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 200,
                Source = "NoPhotos.svg",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            };
            emptyLayout.Children.Add(noPhotosImage);

            var notFoundLabel = new Label
            {
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "Common_Lable_NotFound" }).ProvideValue(null),
                VerticalTextAlignment = TextAlignment.Center
            };
            notFoundLabel.SetDynamicResource(Label.TextColorProperty, "TextPrimaryColor");
            emptyLayout.Children.Add(notFoundLabel);

            listGrid.Children.Add(emptyLayout);
            mainGrid.Children.Add(listGrid);

            Content = mainGrid;
        }
    }
}
