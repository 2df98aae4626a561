/*
 * Builds the issue list tab's view tree in code: a title bar, a search and favorites row, a date
 * range row, and a paged list with an empty-state panel. Interactions are bound by name to
 * commands and properties on the auto-wired view model.
 */
using System;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Prism.AppModel;
using Prism.Behaviors;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ListIssueTab: ContentView
    {
        public ListIssueTab()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var favoritesColorConverter = new FavoritesIssueColorConverter();
            var statusIssueColorConverter = new StatusIssueColorConverter();
            var dateTimeViewConverter = new DateTimeViewConverter();
            var resources = new ResourceDictionary();

            var titleGrid = new Grid();
            var rootGrid = new Grid();
            var headerStack = new StackLayout();
            var searchRow = new StackLayout();
            var searchPanel = new Xamarin.Forms.PancakeView.PancakeView();
            var searchStack = new StackLayout();
            var searchIconPanel = new Xamarin.Forms.PancakeView.PancakeView();
            var searchIcon = new IconView();
            var searchEntry = new Entry();
            var favoritePanel = new Xamarin.Forms.PancakeView.PancakeView();
            var favoriteStack = new StackLayout();
            var selectedStarIcon = new IconView();
            var unselectedStarIcon = new IconView();
            var dateRow = new StackLayout();
            var fromDateFrame = new Frame();
            var fromDateStack = new StackLayout();
            var fromDateEntry = new Entry();
            var fromDateIcon = new IconView();
            var toDateFrame = new Frame();
            var toDateStack = new StackLayout();
            var toDateEntry = new Entry();
            var toDateIcon = new IconView();
            var contentGrid = new Grid();
            var issueListView = new SfListView();
            var itemTemplate = new DataTemplate();
            var loadMoreTemplate = new DataTemplate();
            var emptyStack = new StackLayout();
            var emptyImage = new SvgCachedImage();
            var emptyLabel = new Label();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("this", this);
            if (StyleId == null)
            {
                StyleId = "this";
            }
            nameScope.RegisterName("txtfromdate", fromDateFrame);
            if (fromDateFrame.StyleId == null)
            {
                fromDateFrame.StyleId = "txtfromdate";
            }
            nameScope.RegisterName("txttodate", toDateFrame);
            if (toDateFrame.StyleId == null)
            {
                toDateFrame.StyleId = "txttodate";
            }
            nameScope.RegisterName("listView", issueListView);
            if (issueListView.StyleId == null)
            {
                issueListView.StyleId = "listView";
            }
            this.@this = this;
            txtfromdate = fromDateFrame;
            txttodate = toDateFrame;
            listView = issueListView;

            resources.Add("FavoritesColorConverter", favoritesColorConverter);
            resources.Add("StatusIssueColorConverter", statusIssueColorConverter);
            resources.Add("DateTimeViewConverter", dateTimeViewConverter);
            Resources = resources;
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            BackgroundColor = Color.FromHex("#E5E5E5");

            // Title bar
            titleGrid.ColumnSpacing = 10d;
            titleGrid.HeightRequest = 44d;
            titleGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });

            var closeImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 27d,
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
                FontSize = 20d,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            titleGrid.Children.Add(titleLabel);

            var reloadImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 5, 0),
                HeightRequest = 27d,
                HorizontalOptions = LayoutOptions.Start,
                Source = "ic_refresh.png",
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(reloadImage, 2);
            var reloadTap = new TapGestureRecognizer();
            reloadTap.SetBinding(TapGestureRecognizer.CommandProperty, "ReloadCommand");
            reloadImage.GestureRecognizers.Add(reloadTap);
            titleGrid.Children.Add(reloadImage);

            NavigationPage.SetTitleView(this, titleGrid);

            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowSpacing = 0d;

            // Search and filter header
            Grid.SetRow(headerStack, 0);
            headerStack.Padding = new Thickness(10);
            headerStack.BackgroundColor = (Color)GetStaticResource("WhiteColor");

            searchRow.Orientation = StackOrientation.Horizontal;

            searchPanel.Padding = new Thickness(0);
            searchPanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            searchPanel.CornerRadius = new CornerRadius(20);
            searchPanel.HeightRequest = 40d;
            searchPanel.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchPanel.VerticalOptions = LayoutOptions.Center;
            searchPanel.Shadow = new Xamarin.Forms.PancakeView.DropShadow
            {
                BlurRadius = 3f,
                Offset = new Point(0, 0),
                Color = Color.Black
            };

            searchStack.Padding = new Thickness(0);
            searchStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchStack.Orientation = StackOrientation.Horizontal;

            searchIconPanel.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            searchIconPanel.CornerRadius = new CornerRadius(20);
            searchIconPanel.WidthRequest = 40d;

            searchIcon.Margin = new Thickness(13);
            searchIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");
            searchIconPanel.Content = searchIcon;
            searchStack.Children.Add(searchIconPanel);

            searchEntry.Placeholder = Translate("Common_Label_PlaceHolder_SearchKey");
            searchEntry.SetBinding(Entry.TextProperty, "SearchedText");
            var searchBehavior = new EventToCommandBehavior();
            searchBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SearchIssueCommand");
            searchBehavior.EventArgsConverter = (IValueConverter)GetStaticResource("TextChangedEventArgsConverter");
            searchBehavior.EventName = "TextChanged";
            searchEntry.Behaviors.Add(searchBehavior);
            searchEntry.Effects.Add(new BorderlessEffect());
            searchStack.Children.Add(searchEntry);

            searchPanel.Content = searchStack;
            searchRow.Children.Add(searchPanel);

            favoritePanel.Padding = new Thickness(0);
            favoritePanel.BackgroundColor = (Color)GetStaticResource("WhiteColor");
            favoritePanel.CornerRadius = new CornerRadius(20);
            favoritePanel.HeightRequest = 40d;
            favoritePanel.VerticalOptions = LayoutOptions.Center;
            favoritePanel.WidthRequest = 40d;
            favoritePanel.Shadow = new Xamarin.Forms.PancakeView.DropShadow
            {
                BlurRadius = 3f,
                Offset = new Point(0, 0),
                Color = Color.Black
            };
            var favoriteTap = new TapGestureRecognizer();
            favoriteTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectFavoriteIssueCommand");
            favoritePanel.GestureRecognizers.Add(favoriteTap);

            favoriteStack.HorizontalOptions = LayoutOptions.Center;
            favoriteStack.VerticalOptions = LayoutOptions.Center;

            selectedStarIcon.Foreground = (Color)GetStaticResource("PrimaryColor");
            selectedStarIcon.HeightRequest = 25d;
            selectedStarIcon.HorizontalOptions = LayoutOptions.Center;
            selectedStarIcon.SetBinding(VisualElement.IsVisibleProperty, "IsSelectedFavorites");
            selectedStarIcon.SetValue(IconView.SourceProperty, "ic_star.png");
            selectedStarIcon.VerticalOptions = LayoutOptions.Center;
            selectedStarIcon.WidthRequest = 25d;
            favoriteStack.Children.Add(selectedStarIcon);

            unselectedStarIcon.SetValue(IconView.ForegroundProperty, Color.FromHex("#CED6E0"));
            unselectedStarIcon.HeightRequest = 25d;
            unselectedStarIcon.HorizontalOptions = LayoutOptions.Center;
            unselectedStarIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelectedFavorites", converter: (IValueConverter)GetStaticResource("InvertBooleanConverter")));
            unselectedStarIcon.SetValue(IconView.SourceProperty, "ic_star.png");
            unselectedStarIcon.VerticalOptions = LayoutOptions.Center;
            unselectedStarIcon.WidthRequest = 25d;
            favoriteStack.Children.Add(unselectedStarIcon);

            favoritePanel.Content = favoriteStack;
            searchRow.Children.Add(favoritePanel);
            headerStack.Children.Add(searchRow);

            // Date range
            dateRow.Orientation = StackOrientation.Horizontal;

            Grid.SetRow(fromDateFrame, 0);
            Grid.SetColumn(fromDateFrame, 0);
            fromDateFrame.Padding = new Thickness(0);
            fromDateFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            fromDateFrame.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");
            fromDateFrame.CornerRadius = 20f;
            fromDateFrame.HasShadow = false;
            fromDateFrame.HeightRequest = 40d;
            fromDateFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            fromDateFrame.IsClippedToBounds = true;
            fromDateFrame.VerticalOptions = LayoutOptions.Center;

            fromDateStack.Padding = new Thickness(5, 0, 5, 0);
            fromDateStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            fromDateStack.Orientation = StackOrientation.Horizontal;
            fromDateStack.VerticalOptions = LayoutOptions.Center;
            var fromDateTap = new TapGestureRecognizer();
            fromDateTap.SetBinding(TapGestureRecognizer.CommandProperty, "PushToFromDateTimePageCommand");
            fromDateStack.GestureRecognizers.Add(fromDateTap);

            fromDateEntry.FontSize = (double)GetStaticResource("FontSize12");
            fromDateEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            fromDateEntry.InputTransparent = true;
            fromDateEntry.Placeholder = Translate("Common_Label_PlaceHolder_FromDate");
            fromDateEntry.SetBinding(Entry.TextProperty, new Binding("FromDate", converter: dateTimeViewConverter));
            fromDateEntry.VerticalOptions = LayoutOptions.Center;
            fromDateEntry.Effects.Add(new BorderlessEffect());
            fromDateStack.Children.Add(fromDateEntry);

            fromDateIcon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            fromDateIcon.HeightRequest = 20d;
            fromDateIcon.HorizontalOptions = LayoutOptions.End;
            fromDateIcon.SetValue(IconView.SourceProperty, "ic_date_range_black.png");
            fromDateIcon.VerticalOptions = LayoutOptions.Center;
            fromDateIcon.WidthRequest = 20d;
            fromDateStack.Children.Add(fromDateIcon);

            fromDateFrame.Content = fromDateStack;
            dateRow.Children.Add(fromDateFrame);

            Grid.SetRow(toDateFrame, 0);
            Grid.SetColumn(toDateFrame, 1);
            toDateFrame.Padding = new Thickness(0);
            toDateFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            toDateFrame.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");
            toDateFrame.CornerRadius = 20f;
            toDateFrame.HasShadow = false;
            toDateFrame.HeightRequest = 40d;
            toDateFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            toDateFrame.IsClippedToBounds = true;
            toDateFrame.VerticalOptions = LayoutOptions.Center;

            toDateStack.Padding = new Thickness(5, 0, 5, 0);
            toDateStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            toDateStack.Orientation = StackOrientation.Horizontal;
            toDateStack.VerticalOptions = LayoutOptions.Center;
            var toDateTap = new TapGestureRecognizer();
            toDateTap.SetBinding(TapGestureRecognizer.CommandProperty, "PushToEndDateTimePageCommand");
            toDateStack.GestureRecognizers.Add(toDateTap);

            toDateEntry.FontSize = (double)GetStaticResource("FontSize12");
            toDateEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            toDateEntry.InputTransparent = true;
            toDateEntry.Placeholder = Translate("Common_Label_PlaceHolder_ToDate");
            toDateEntry.SetBinding(Entry.TextProperty, new Binding("ToDate", converter: dateTimeViewConverter));
            toDateEntry.VerticalOptions = LayoutOptions.Center;
            toDateEntry.Effects.Add(new BorderlessEffect());
            toDateStack.Children.Add(toDateEntry);

            toDateIcon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            toDateIcon.HeightRequest = 20d;
            toDateIcon.HorizontalOptions = LayoutOptions.End;
            toDateIcon.SetValue(IconView.SourceProperty, "ic_date_range_black.png");
            toDateIcon.VerticalOptions = LayoutOptions.Center;
            toDateIcon.WidthRequest = 20d;
            toDateStack.Children.Add(toDateIcon);

            toDateFrame.Content = toDateStack;
            dateRow.Children.Add(toDateFrame);
            headerStack.Children.Add(dateRow);
            rootGrid.Children.Add(headerStack);

            // Issue list
            Grid.SetRow(contentGrid, 1);
            contentGrid.Padding = new Thickness(10);
            contentGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            contentGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            issueListView.AutoFitMode = AutoFitMode.DynamicHeight;
            issueListView.ItemSpacing = new Thickness(5);
            issueListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("ListIssue", BindingMode.TwoWay));
            issueListView.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            issueListView.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: issueListView));
            issueListView.LoadMoreOption = LoadMoreOption.AutoOnScroll;
            issueListView.SelectionBackgroundColor = Color.Transparent;
            issueListView.SetBinding(SfListView.TapCommandProperty, "NavigateCommand");

            var itemLoader = new xv
            {
                parentValues = new object[] { itemTemplate, issueListView, contentGrid, rootGrid, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = new Func<object>(itemLoader.LoadDataTemplate);
            issueListView.ItemTemplate = itemTemplate;

            var loadMoreLoader = new xw
            {
                parentValues = new object[] { loadMoreTemplate, issueListView, contentGrid, rootGrid, this },
                root = this
            };
            ((IDataTemplate)loadMoreTemplate).LoadTemplate = new Func<object>(loadMoreLoader.LoadDataTemplate);
            issueListView.LoadMoreTemplate = loadMoreTemplate;
            contentGrid.Children.Add(issueListView);

            // Empty state
            emptyStack.BackgroundColor = Color.Transparent;
            emptyStack.HorizontalOptions = LayoutOptions.Center;
            emptyStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListIssue", BindingMode.TwoWay, (IValueConverter)GetStaticResource("IsEmptyDataConverter")));
            emptyStack.Spacing = 10d;
            emptyStack.VerticalOptions = LayoutOptions.Center;

            emptyImage.HeightRequest = 200d;
            emptyImage.Source = "NoItem.svg";
            emptyImage.VerticalOptions = LayoutOptions.Center;
            emptyImage.WidthRequest = 200d;
            emptyStack.Children.Add(emptyImage);

            emptyLabel.Text = Translate("Common_Message_NoData");
            emptyLabel.VerticalTextAlignment = TextAlignment.Center;
            emptyStack.Children.Add(emptyLabel);

            contentGrid.Children.Add(emptyStack);
            rootGrid.Children.Add(contentGrid);

            Content = rootGrid;
        }

        private static object GetStaticResource(string key)
        {
            // Reads the application-wide dictionary, not this view's Resources, so these keys must
            // exist there before construction.
            return Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // Resolves the key once, while the view is built, through the markup extension with no
            // service provider.
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }
    }
}
