/*
 * Builds the issue list page in code. It has a title bar with close and reload taps, and a header
 * holding a search entry, a favorites toggle and two date fields. Below that is a list that loads
 * more items on scroll, with an empty-state image and message. Each tap, text change and displayed
 * value is bound by path to the auto-wired view model. The page Resources are set first so that
 * FindStaticResource can find the page's own keys before it falls back to the application's.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Prism.Behaviors;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pancake = Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{
    public partial class ListIssuePage : ContentPage
    {
        /// <summary>
        /// The one dateTimeViewConverter instance is both registered as a resource and passed to
        /// the two date frames.
        /// </summary>
        private void InitializeComponent()
        {
            var dateTimeViewConverter = new DateTimeViewConverter();
            Resources = new ResourceDictionary
            {
                { "FavoritesColorConverter", new FavoritesIssueColorConverter() },
                { "StatusIssueColorConverter", new StatusIssueColorConverter() },
                { "DateTimeViewConverter", dateTimeViewConverter }
            };

            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            BackgroundColor = Color.FromHex("#E5E5E5");

            // Title bar
            var titleGrid = new Grid
            {
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });

            var closeImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.Start,
                Source = ImageSource.FromFile("ic_close.png"),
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
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            titleGrid.Children.Add(titleLabel);

            var refreshImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 27,
                HorizontalOptions = LayoutOptions.Start,
                Source = ImageSource.FromFile("ic_refresh.png"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(refreshImage, 2);
            var refreshTap = new TapGestureRecognizer();
            refreshTap.SetBinding(TapGestureRecognizer.CommandProperty, "ReloadCommand");
            refreshImage.GestureRecognizers.Add(refreshTap);
            titleGrid.Children.Add(refreshImage);

            NavigationPage.SetTitleView(this, titleGrid);

            // Page body
            var rootGrid = new Grid
            {
                RowSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerStack = new StackLayout
            {
                Padding = new Thickness(5),
                BackgroundColor = FindStaticResource<Color>("WhiteColor")
            };
            Grid.SetRow(headerStack, 0);

            // Search row
            var searchRow = new StackLayout { Orientation = StackOrientation.Horizontal };

            var searchBox = new Pancake.PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(20),
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Shadow = new Pancake.DropShadow
                {
                    BlurRadius = 3f,
                    Offset = new Point(0, 0),
                    Color = Color.Black
                }
            };
            searchBox.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            var searchContent = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            var searchIconBox = new Pancake.PancakeView
            {
                CornerRadius = new CornerRadius(20),
                WidthRequest = 40
            };
            searchIconBox.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            var searchIcon = new IconView
            {
                Margin = new Thickness(13)
            };
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");
            searchIconBox.Content = searchIcon;
            searchContent.Children.Add(searchIconBox);

            var searchEntry = new Entry
            {
                Placeholder = Translate("Common_Label_PlaceHolder_SearchKey")
            };
            searchEntry.SetBinding(Entry.TextProperty, "SearchedText");
            var textChangedBehavior = new EventToCommandBehavior
            {
                EventArgsConverter = FindStaticResource<IValueConverter>("TextChangedEventArgsConverter"),
                EventName = "TextChanged"
            };
            textChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SearchIssueCommand");
            searchEntry.Behaviors.Add(textChangedBehavior);
            searchEntry.Effects.Add(new BorderlessEffect());
            searchContent.Children.Add(searchEntry);

            searchBox.Content = searchContent;
            searchRow.Children.Add(searchBox);

            var favoriteBox = new Pancake.PancakeView
            {
                Padding = new Thickness(0),
                BackgroundColor = FindStaticResource<Color>("WhiteColor"),
                CornerRadius = new CornerRadius(20),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40,
                Shadow = new Pancake.DropShadow
                {
                    BlurRadius = 3f,
                    Offset = new Point(0, 0),
                    Color = Color.Black
                }
            };
            var favoriteTap = new TapGestureRecognizer();
            favoriteTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectFavoriteIssueCommand");
            favoriteBox.GestureRecognizers.Add(favoriteTap);

            var favoriteContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var favoriteOnIcon = new IconView
            {
                Foreground = FindStaticResource<Color>("PrimaryColor"),
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            favoriteOnIcon.SetBinding(VisualElement.IsVisibleProperty, "IsSelectedFavorites");
            favoriteOnIcon.SetValue(IconView.SourceProperty, "ic_star.png");
            favoriteContent.Children.Add(favoriteOnIcon);

            var favoriteOffIcon = new IconView
            {
                Foreground = Color.FromHex("#CED6E0"),
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            favoriteOffIcon.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsSelectedFavorites", converter: FindStaticResource<IValueConverter>("InvertBooleanConverter")));
            favoriteOffIcon.SetValue(IconView.SourceProperty, "ic_star.png");
            favoriteContent.Children.Add(favoriteOffIcon);

            favoriteBox.Content = favoriteContent;
            searchRow.Children.Add(favoriteBox);
            headerStack.Children.Add(searchRow);

            // Date range row
            var dateRow = new StackLayout { Orientation = StackOrientation.Horizontal };

            txtfromdate = CreateDateFrame(0, "PushToFromDateTimePageCommand", "Common_Label_PlaceHolder_FromDate", "FromDate", dateTimeViewConverter);
            dateRow.Children.Add(txtfromdate);

            txttodate = CreateDateFrame(1, "PushToEndDateTimePageCommand", "Common_Label_PlaceHolder_ToDate", "ToDate", dateTimeViewConverter);
            dateRow.Children.Add(txttodate);

            headerStack.Children.Add(dateRow);
            rootGrid.Children.Add(headerStack);

            // List
            var listGrid = new Grid
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(listGrid, 1);

            listView = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSpacing = new Thickness(5),
                LoadMoreOption = LoadMoreOption.AutoOnScroll,
                SelectionBackgroundColor = Color.Transparent
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, new Binding("ListIssue", BindingMode.TwoWay));
            listView.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            listView.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: listView));
            listView.SetBinding(SfListView.TapCommandProperty, "NavigateCommand");
            listView.ItemTemplate = new DataTemplate(LoadIssueItemTemplate);
            listView.LoadMoreTemplate = new DataTemplate(LoadMoreItemTemplate);
            listGrid.Children.Add(listView);

            var emptyStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center
            };
            emptyStack.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("ListIssue", BindingMode.TwoWay, FindStaticResource<IValueConverter>("IsEmptyDataConverter")));

            var emptyImage = new SvgCachedImage
            {
                HeightRequest = 200,
                Source = ImageSource.FromFile("NoItem.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            };
            emptyStack.Children.Add(emptyImage);

            var emptyLabel = new Label
            {
                Text = Translate("Common_Message_NoData"),
                VerticalTextAlignment = TextAlignment.Center
            };
            emptyStack.Children.Add(emptyLabel);

            listGrid.Children.Add(emptyStack);
            rootGrid.Children.Add(listGrid);

            @this = this;
            Content = rootGrid;
        }

        /// <summary>
        /// Each call differs only by column, command path, placeholder key and bound date path.
        /// </summary>
        private Frame CreateDateFrame(int column, string tapCommandPath, string placeholderKey, string datePath, IValueConverter dateConverter)
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 20f,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(frame, 0);
            Grid.SetColumn(frame, column);
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            frame.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");

            var content = new StackLayout
            {
                Padding = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, tapCommandPath);
            content.GestureRecognizers.Add(tap);

            // InputTransparent lets taps pass through to the stack's tap recognizer, which runs
            // the bound command instead of focusing the entry.
            var entry = new Entry
            {
                FontSize = FindStaticResource<double>("FontSize12"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true,
                Placeholder = Translate(placeholderKey),
                VerticalOptions = LayoutOptions.Center
            };
            entry.SetBinding(Entry.TextProperty, new Binding(datePath, converter: dateConverter));
            entry.Effects.Add(new BorderlessEffect());
            content.Children.Add(entry);

            var icon = new IconView
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            icon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            icon.SetValue(IconView.SourceProperty, "ic_date_range_black.png");
            content.Children.Add(icon);

            frame.Content = content;
            return frame;
        }

        /// <summary>
        /// If the key is missing, or there is no current application, this returns default(T), such
        /// as null for a converter. A value of another type makes the cast throw.
        /// </summary>
        private T FindStaticResource<T>(string key)
        {
            if (Resources.TryGetValue(key, out var value)
                || (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
            {
                return (T)value;
            }
            return default(T);
        }

        private static string Translate(string key)
        {
            // Calls the translate markup extension directly, with a null service provider, to get
            // the localized text for the key.
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }
    }
}
