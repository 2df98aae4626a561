/*
 * Builds the delivery photo page's UI in code. It has a title bar with a close button, a button
 * for taking a delivery photo, and a history area with start and end date fields, a search entry,
 * a filter button and a photo list. Each tappable or typed element binds by string path to a
 * command or property on the auto-wired view model. The list and an empty-state panel share the
 * last row of the history grid, and a converter on the list source decides whether the panel
 * shows.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Prism.Behaviors;
using Prism.Mvvm;
using Prism.Navigation;
using Sharpnado.MaterialFrame;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ListDeliveryPhotoPage : ContentPage
    {
        /// <summary>
        /// Casts an application-wide resource by key; a missing key or a mismatched type throws
        /// during layout.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Autowiring sets the BindingContext to the view model, and every string-path binding
        /// below resolves against it.
        /// </summary>
        private void InitializeComponent()
        {
            root = this;
            ViewModelLocator.SetAutowireViewModel(this, true);
            BackgroundColor = GetResource<Color>("WhiteColor");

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

            var closeImage = new CachedImage
            {
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = ImageSource.FromFile("ic_close.png"),
                VerticalOptions = LayoutOptions.CenterAndExpand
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
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = "Chụp ảnh giao hàng",
                TextColor = GetResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(titleLabel, 1);
            titleGrid.Children.Add(titleLabel);
            NavigationPage.SetTitleView(this, titleGrid);

            // Page layout
            var pageGrid = new Grid
            {
                RowSpacing = 0
            };
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Take photo section
            var photoSection = new StackLayout
            {
                Padding = new Thickness(20, 10),
                Spacing = 10
            };
            Grid.SetRow(photoSection, 0);

            var photoStack = new StackLayout
            {
                Spacing = 10
            };

            var instructionLabel = new Label
            {
                FontAttributes = FontAttributes.Italic,
                FontFamily = "Bold-Italic",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Vui lòng chụp ảnh biên bản giao hàng và người nhận",
                TextColor = GetResource<Color>("PrimaryColor")
            };
            photoStack.Children.Add(instructionLabel);

            var addPhotoFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = GetResource<Color>("PrimaryColor"),
                BorderColor = GetResource<Color>("GrayColor2"),
                CornerRadius = 23,
                HasShadow = false,
                HeightRequest = 46,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var addPhotoTap = new TapGestureRecognizer();
            addPhotoTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddDeliveryPhotoCommand");
            addPhotoFrame.GestureRecognizers.Add(addPhotoTap);

            var addPhotoGrid = new Grid
            {
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            addPhotoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            addPhotoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var cameraIcon = new IconView
            {
                Foreground = GetResource<Color>("WhiteColor"),
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "ic_camera.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 20
            };
            Grid.SetColumn(cameraIcon, 0);
            addPhotoGrid.Children.Add(cameraIcon);

            var addPhotoLabel = new Label
            {
                Text = "Chụp ảnh giao hàng",
                TextColor = GetResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(addPhotoLabel, 1);
            addPhotoGrid.Children.Add(addPhotoLabel);

            addPhotoFrame.Content = addPhotoGrid;
            photoStack.Children.Add(addPhotoFrame);
            photoSection.Children.Add(photoStack);
            pageGrid.Children.Add(photoSection);

            // History section
            var contentGrid = new Grid
            {
                RowSpacing = 0
            };
            Grid.SetRow(contentGrid, 1);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var historyHeader = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#E0F4FF")
            };
            Grid.SetRow(historyHeader, 0);
            var historyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Lịch sử giao hàng của bạn",
                TextColor = GetResource<Color>("PrimaryColor")
            };
            historyHeader.Children.Add(historyLabel);
            contentGrid.Children.Add(historyHeader);

            var filterStack = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 5
            };
            Grid.SetRow(filterStack, 1);

            var dateGrid = new Grid
            {
                ColumnSpacing = 5
            };
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var startDateFrame = CreateDateFrame("SelectStartDateCommand", "SelectedStartDate");
            Grid.SetColumn(startDateFrame, 0);
            dateGrid.Children.Add(startDateFrame);

            var endDateFrame = CreateDateFrame("SelectEndDateCommand", "SelectedEndDate");
            Grid.SetColumn(endDateFrame, 1);
            dateGrid.Children.Add(endDateFrame);

            filterStack.Children.Add(dateGrid);

            var searchGrid = new Grid
            {
                ColumnSpacing = 5
            };
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var searchFrame = new Frame
            {
                Padding = new Thickness(5, 0),
                BorderColor = GetResource<Color>("GrayColor2"),
                CornerRadius = 18,
                HasShadow = false,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(searchFrame, 0);

            var searchEntryGrid = new Grid();
            searchEntryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var searchEntry = new Entry
            {
                FontSize = GetResource<double>("FontSize13"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLength = 100,
                Placeholder = "Tìm kiếm",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(searchEntry, 0);
            var searchBehavior = new EventToCommandBehavior
            {
                EventArgsConverter = GetResource<IValueConverter>("TextChangedEventArgsConverter"),
                EventName = "TextChanged"
            };
            searchBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SearchDeliveryPhotoCommand");
            searchEntry.Behaviors.Add(searchBehavior);
            searchEntry.Effects.Add(new BorderlessEffect());
            searchEntryGrid.Children.Add(searchEntry);

            searchFrame.Content = searchEntryGrid;
            searchGrid.Children.Add(searchFrame);

            var filterButton = new MaterialFrame
            {
                Padding = new Thickness(0),
                CornerRadius = 18,
                HasShadow = false,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                LightThemeBackgroundColor = GetResource<Color>("PrimaryColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 36
            };
            Grid.SetColumn(filterButton, 1);
            var filterTap = new TapGestureRecognizer();
            filterTap.SetBinding(TapGestureRecognizer.CommandProperty, "FilterDeliveryPhotoCommand");
            filterButton.GestureRecognizers.Add(filterTap);
            filterButton.Content = new IconView
            {
                Foreground = GetResource<Color>("WhiteColor"),
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = "ic_search.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 18
            };
            searchGrid.Children.Add(filterButton);

            filterStack.Children.Add(searchGrid);
            contentGrid.Children.Add(filterStack);

            // Delivery photo list
            listview = new SfListView
            {
                Margin = new Thickness(10, 0),
                AutoFitMode = AutoFitMode.DynamicHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemSpacing = new Thickness(0),
                SelectionBackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(listview, 2);
            listview.SetBinding(SfListView.ItemsSourceProperty, "ListDeliveryPhoto");

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new DeliveryItemTemplate
            {
                parentValues = new object[] { itemTemplate, listview, contentGrid, pageGrid, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            listview.ItemTemplate = itemTemplate;
            contentGrid.Children.Add(listview);

            // Empty state
            var emptyStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(emptyStack, 2);
            emptyStack.SetBinding(IsVisibleProperty, new Binding("ListDeliveryPhoto", BindingMode.TwoWay, GetResource<IValueConverter>("IsEmptyDataConverter")));

            var emptyImage = new SvgCachedImage
            {
                Margin = new Thickness(0),
                HeightRequest = 200,
                Source = ImageSource.FromFile("NoItem.svg"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 200
            };
            emptyStack.Children.Add(emptyImage);

            var emptyLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = new TranslateResourceExtension { Text = "Common_Message_NoDataJoinDay" }.ProvideValue(null)
            };
            emptyStack.Children.Add(emptyLabel);
            contentGrid.Children.Add(emptyStack);

            pageGrid.Children.Add(contentGrid);
            Content = pageGrid;
        }

        /// <summary>
        /// Both date fields come from here and differ only in the command path and the date
        /// property path.
        /// </summary>
        private Frame CreateDateFrame(string commandPath, string datePath)
        {
            var dateFrame = new Frame
            {
                Padding = new Thickness(5, 0),
                BorderColor = GetResource<Color>("GrayColor2"),
                CornerRadius = 18,
                HasShadow = false,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var dateTap = new TapGestureRecognizer();
            dateTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            dateFrame.GestureRecognizers.Add(dateTap);

            var dateGrid = new Grid();
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Input transparency lets the frame's tap reach the command, so the date cannot be
            // typed in and is chosen only through that command.
            var dateEntry = new Entry
            {
                FontSize = GetResource<double>("FontSize13"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(dateEntry, 0);
            // The bound date is shown as text through DateTimeConverter, with an empty converter
            // parameter.
            dateEntry.SetBinding(Entry.TextProperty, new Binding(datePath, converter: GetResource<IValueConverter>("DateTimeConverter"), converterParameter: ""));
            dateEntry.Effects.Add(new BorderlessEffect());
            dateGrid.Children.Add(dateEntry);

            var dateIcon = new IconView
            {
                Foreground = GetResource<Color>("TextPrimaryColor"),
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "ic_date_range_black.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 18
            };
            Grid.SetColumn(dateIcon, 1);
            dateGrid.Children.Add(dateIcon);

            dateFrame.Content = dateGrid;
            return dateFrame;
        }
    }
}
