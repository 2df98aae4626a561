// Stand-in for Syncfusion.SfListView.XForms (not served by any registry here): a list view that
// builds one view per item from ItemTemplate inside a ScrollView, groups through its DataSource,
// and on a tap raises ItemTapped, runs TapCommand and updates SelectedItem/SelectedItems.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    using GroupResult = global::Syncfusion.DataSource.GroupResult;
    using ListDataSource = global::Syncfusion.DataSource.DataSource;

    /// <summary>
    /// Builds a view for every displayed entry in one pass and lays them out in a StackLayout, or
    /// in a Grid of star columns when LayoutManager is a GridLayout with SpanCount above 1, all
    /// inside a ScrollView, whereas SfListView virtualizes and creates views only for the items in
    /// view. Entries come from DataSource.DisplayItems when a DataSource is set, otherwise from
    /// ItemsSource, whose single adds and removes are patched in place. Almost every other change
    /// goes through Rebuild, which throws away all rows and recreates them. A tap raises
    /// ItemTapped, then runs TapCommand, then updates the selection. SelectedItem and SelectedItems
    /// are kept in step under the updatingSelection flag.
    /// </summary>
    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty SelectedItemTemplateProperty =
            BindableProperty.Create(nameof(SelectedItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty GroupHeaderTemplateProperty =
            BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty RightSwipeTemplateProperty =
            BindableProperty.Create(nameof(RightSwipeTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty LoadMoreTemplateProperty =
            BindableProperty.Create(nameof(LoadMoreTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(ListDataSource), typeof(SfListView), null, propertyChanged: OnDataSourceChanged);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);

        public static readonly BindableProperty SelectedItemsProperty =
            BindableProperty.Create(nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(SfListView), null, BindingMode.TwoWay,
                propertyChanged: OnSelectedItemsChanged, defaultValueCreator: bindable => new ObservableCollection<object>());

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single, propertyChanged: OnSelectionModeChanged);

        /// <summary>
        /// TouchGesture in this stub has only Tap, so selection can only follow a tap, whereas
        /// SfListView also offers DoubleTap and Hold.
        /// </summary>
        public static readonly BindableProperty SelectionGestureProperty =
            BindableProperty.Create(nameof(SelectionGesture), typeof(TouchGesture), typeof(SfListView), TouchGesture.Tap);

        public static readonly BindableProperty SelectionBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectionBackgroundColor), typeof(Color), typeof(SfListView), Color.FromHex("#E5E5E5"), propertyChanged: OnSelectionVisualChanged);

        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(SfListView), null);

        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView), null, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty LoadMoreCommandParameterProperty =
            BindableProperty.Create(nameof(LoadMoreCommandParameter), typeof(object), typeof(SfListView), null);

        public static readonly BindableProperty LoadMoreOptionProperty =
            BindableProperty.Create(nameof(LoadMoreOption), typeof(LoadMoreOption), typeof(SfListView), LoadMoreOption.None, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty IsBusyProperty =
            BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfListView), false, propertyChanged: OnIsBusyChanged);

        public static readonly BindableProperty AutoFitModeProperty =
            BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 40d, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), default(Thickness), propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(Orientation), typeof(SfListView), Orientation.Vertical, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty LayoutManagerProperty =
            BindableProperty.Create(nameof(LayoutManager), typeof(LayoutBase), typeof(SfListView), null, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty IsScrollBarVisibleProperty =
            BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true, propertyChanged: OnScrollOptionsChanged);

        public static readonly BindableProperty IsScrollingEnabledProperty =
            BindableProperty.Create(nameof(IsScrollingEnabled), typeof(bool), typeof(SfListView), true, propertyChanged: OnScrollOptionsChanged);

        public static readonly BindableProperty AllowSwipingProperty =
            BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView), false, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty SwipeOffsetProperty =
            BindableProperty.Create(nameof(SwipeOffset), typeof(double), typeof(SfListView), 100d, propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty AllowGroupExpandCollapseProperty =
            BindableProperty.Create(nameof(AllowGroupExpandCollapse), typeof(bool), typeof(SfListView), false);

        /// <summary>
        /// Stored but never read in this stub, so it has no effect, unlike SfListView, where it
        /// turns on keyboard navigation of the items.
        /// </summary>
        public static readonly BindableProperty AllowKeyboardNavigationProperty =
            BindableProperty.Create(nameof(AllowKeyboardNavigation), typeof(bool), typeof(SfListView), false);

        /// <summary>
        /// Stored but never read in this stub: a new ItemsSource always rebuilds every row from its
        /// template, whereas SfListView reuses the existing item views under RecycleItems.
        /// </summary>
        public static readonly BindableProperty ItemsSourceChangeCachingStrategyProperty =
            BindableProperty.Create(nameof(ItemsSourceChangeCachingStrategy), typeof(ItemsSourceChangeCachingStrategy), typeof(SfListView), ItemsSourceChangeCachingStrategy.RecycleItems);

        /// <summary>
        /// Stored but never read here: each row always gets freshly created template content,
        /// whereas SfListView reuses template views under RecycleTemplate.
        /// </summary>
        public static readonly BindableProperty ListViewCachingStrategyProperty =
            BindableProperty.Create(nameof(ListViewCachingStrategy), typeof(CachingStrategy), typeof(SfListView), CachingStrategy.CreateNewTemplate);

        private readonly ScrollView scrollView;
        private readonly List<Row> rows = new List<Row>();
        private ContentView loadMoreFooter;
        private INotifyCollectionChanged observedSource;
        private ObservableCollection<object> observedSelection;
        private bool updatingSelection;
        private bool loaded;

        public SfListView()
        {
            scrollView = new ScrollView();
            scrollView.Scrolled += OnScrolled;
            Content = scrollView;
            ObserveSelection(SelectedItems);
            ApplyScrollOptions();
            Rebuild();
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public event EventHandler<ListViewLoadedEventArgs> Loaded;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public DataTemplate SelectedItemTemplate
        {
            get { return (DataTemplate)GetValue(SelectedItemTemplateProperty); }
            set { SetValue(SelectedItemTemplateProperty, value); }
        }

        public DataTemplate GroupHeaderTemplate
        {
            get { return (DataTemplate)GetValue(GroupHeaderTemplateProperty); }
            set { SetValue(GroupHeaderTemplateProperty, value); }
        }

        public DataTemplate RightSwipeTemplate
        {
            get { return (DataTemplate)GetValue(RightSwipeTemplateProperty); }
            set { SetValue(RightSwipeTemplateProperty, value); }
        }

        public DataTemplate LoadMoreTemplate
        {
            get { return (DataTemplate)GetValue(LoadMoreTemplateProperty); }
            set { SetValue(LoadMoreTemplateProperty, value); }
        }

        /// <summary>Groups the items when it has group descriptors; its Source is set from ItemsSource.</summary>
        public ListDataSource DataSource
        {
            get { return (ListDataSource)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public ObservableCollection<object> SelectedItems
        {
            get { return (ObservableCollection<object>)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        /// <summary>Index of SelectedItem among the items, or -1.</summary>
        public int SelectedIndex
        {
            get
            {
                var item = SelectedItem;
                if (item == null)
                {
                    return -1;
                }
                var index = 0;
                foreach (var candidate in ItemsSource ?? Enumerable.Empty<object>())
                {
                    if (Equals(candidate, item))
                    {
                        return index;
                    }
                    index++;
                }
                return -1;
            }
        }

        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public TouchGesture SelectionGesture
        {
            get { return (TouchGesture)GetValue(SelectionGestureProperty); }
            set { SetValue(SelectionGestureProperty, value); }
        }

        public Color SelectionBackgroundColor
        {
            get { return (Color)GetValue(SelectionBackgroundColorProperty); }
            set { SetValue(SelectionBackgroundColorProperty, value); }
        }

        /// <summary>Run on each tap with the ItemTappedEventArgs as parameter.</summary>
        public ICommand TapCommand
        {
            get { return (ICommand)GetValue(TapCommandProperty); }
            set { SetValue(TapCommandProperty, value); }
        }

        public ICommand LoadMoreCommand
        {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }

        public object LoadMoreCommandParameter
        {
            get { return GetValue(LoadMoreCommandParameterProperty); }
            set { SetValue(LoadMoreCommandParameterProperty, value); }
        }

        public LoadMoreOption LoadMoreOption
        {
            get { return (LoadMoreOption)GetValue(LoadMoreOptionProperty); }
            set { SetValue(LoadMoreOptionProperty, value); }
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public AutoFitMode AutoFitMode
        {
            get { return (AutoFitMode)GetValue(AutoFitModeProperty); }
            set { SetValue(AutoFitModeProperty, value); }
        }

        /// <summary>Row height (column width when horizontal) while AutoFitMode is None.</summary>
        public double ItemSize
        {
            get { return (double)GetValue(ItemSizeProperty); }
            set { SetValue(ItemSizeProperty, value); }
        }

        public Thickness ItemSpacing
        {
            get { return (Thickness)GetValue(ItemSpacingProperty); }
            set { SetValue(ItemSpacingProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public LayoutBase LayoutManager
        {
            get { return (LayoutBase)GetValue(LayoutManagerProperty); }
            set { SetValue(LayoutManagerProperty, value); }
        }

        public bool IsScrollBarVisible
        {
            get { return (bool)GetValue(IsScrollBarVisibleProperty); }
            set { SetValue(IsScrollBarVisibleProperty, value); }
        }

        public bool IsScrollingEnabled
        {
            get { return (bool)GetValue(IsScrollingEnabledProperty); }
            set { SetValue(IsScrollingEnabledProperty, value); }
        }

        public bool AllowSwiping
        {
            get { return (bool)GetValue(AllowSwipingProperty); }
            set { SetValue(AllowSwipingProperty, value); }
        }

        /// <summary>Width of the RightSwipeTemplate view revealed by a swipe.</summary>
        public double SwipeOffset
        {
            get { return (double)GetValue(SwipeOffsetProperty); }
            set { SetValue(SwipeOffsetProperty, value); }
        }

        /// <summary>When true, tapping a group header collapses or expands that group.</summary>
        public bool AllowGroupExpandCollapse
        {
            get { return (bool)GetValue(AllowGroupExpandCollapseProperty); }
            set { SetValue(AllowGroupExpandCollapseProperty, value); }
        }

        public bool AllowKeyboardNavigation
        {
            get { return (bool)GetValue(AllowKeyboardNavigationProperty); }
            set { SetValue(AllowKeyboardNavigationProperty, value); }
        }

        public ItemsSourceChangeCachingStrategy ItemsSourceChangeCachingStrategy
        {
            get { return (ItemsSourceChangeCachingStrategy)GetValue(ItemsSourceChangeCachingStrategyProperty); }
            set { SetValue(ItemsSourceChangeCachingStrategyProperty, value); }
        }

        public CachingStrategy ListViewCachingStrategy
        {
            get { return (CachingStrategy)GetValue(ListViewCachingStrategyProperty); }
            set { SetValue(ListViewCachingStrategyProperty, value); }
        }

        public VisualContainer GetVisualContainer()
        {
            return new VisualContainer(this);
        }

        /// <summary>Closes any row whose swipe view is open.</summary>
        public void ResetSwipe(bool animated = true)
        {
            foreach (var row in rows)
            {
                row.Swipe?.Close(animated);
            }
        }

        /// <summary>Scrolls to the given offset along the scroll direction.</summary>
        public void ScrollTo(double offset, bool disableAnimation = false)
        {
            if (Orientation == Orientation.Horizontal)
            {
                scrollView.ScrollToAsync(offset, 0, !disableAnimation);
            }
            else
            {
                scrollView.ScrollToAsync(0, offset, !disableAnimation);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (!loaded && width > 0 && height > 0)
            {
                loaded = true;
                Loaded?.Invoke(this, new ListViewLoadedEventArgs());
            }
        }

        internal double MeasureTotalExtent()
        {
            var horizontal = Orientation == Orientation.Horizontal;
            var total = 0d;
            foreach (var row in rows.Where(r => r.View.IsVisible))
            {
                var size = row.View.Measure(double.PositiveInfinity, double.PositiveInfinity).Request;
                total += horizontal ? size.Width : size.Height;
            }
            return total;
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (SfListView)bindable;
            if (listView.observedSource != null)
            {
                listView.observedSource.CollectionChanged -= listView.OnSourceCollectionChanged;
                listView.observedSource = null;
            }
            if (newValue is INotifyCollectionChanged source && listView.DataSource == null)
            {
                listView.observedSource = source;
                source.CollectionChanged += listView.OnSourceCollectionChanged;
            }
            if (listView.DataSource != null)
            {
                listView.DataSource.Source = (IEnumerable)newValue;
            }
            listView.Rebuild();
        }

        private static void OnDataSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (SfListView)bindable;
            if (oldValue is ListDataSource oldSource)
            {
                oldSource.PropertyChanged -= listView.OnDataSourcePropertyChanged;
            }
            if (newValue is ListDataSource newSource)
            {
                newSource.PropertyChanged += listView.OnDataSourcePropertyChanged;
            }
            // Re-run the ItemsSource hookup: with a DataSource the list follows it, not the source.
            OnItemsSourceChanged(bindable, listView.ItemsSource, listView.ItemsSource);
        }

        private static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfListView)bindable).Rebuild();
        }

        private static void OnScrollOptionsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfListView)bindable).ApplyScrollOptions();
        }

        private static void OnIsBusyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfListView)bindable).UpdateLoadMoreFooter();
        }

        private static void OnSelectionVisualChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfListView)bindable).UpdateSelectionVisuals();
        }

        private static void OnSelectionModeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (SfListView)bindable;
            if ((SelectionMode)newValue == SelectionMode.None)
            {
                listView.SelectedItems.Clear();
                listView.SelectedItem = null;
            }
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (SfListView)bindable;
            if (listView.updatingSelection)
            {
                return;
            }
            listView.updatingSelection = true;
            var selection = listView.SelectedItems;
            if (listView.SelectionMode == SelectionMode.Multiple)
            {
                if (newValue != null && !selection.Contains(newValue))
                {
                    selection.Add(newValue);
                }
            }
            else
            {
                selection.Clear();
                if (newValue != null)
                {
                    selection.Add(newValue);
                }
            }
            listView.updatingSelection = false;
            listView.UpdateSelectionVisuals();
        }

        private static void OnSelectedItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (SfListView)bindable;
            listView.ObserveSelection((ObservableCollection<object>)newValue);
            listView.UpdateSelectionVisuals();
        }

        private void ObserveSelection(ObservableCollection<object> selection)
        {
            if (observedSelection != null)
            {
                observedSelection.CollectionChanged -= OnSelectionCollectionChanged;
            }
            observedSelection = selection;
            if (observedSelection != null)
            {
                observedSelection.CollectionChanged += OnSelectionCollectionChanged;
            }
        }

        private void OnSelectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSelectionVisuals();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Plain lists take single adds and removes in place; anything else is rebuilt.
            var stack = scrollView.Content as StackLayout;
            if (stack != null && e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null
                && e.NewStartingIndex >= 0 && e.NewStartingIndex <= rows.Count)
            {
                var index = e.NewStartingIndex;
                foreach (var item in e.NewItems)
                {
                    var row = CreateItemRow(item, Orientation == Orientation.Horizontal);
                    rows.Insert(index, row);
                    stack.Children.Insert(index, row.View);
                    index++;
                }
                return;
            }
            if (stack != null && e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null
                && e.OldStartingIndex >= 0 && e.OldStartingIndex + e.OldItems.Count <= rows.Count)
            {
                for (var i = 0; i < e.OldItems.Count; i++)
                {
                    stack.Children.Remove(rows[e.OldStartingIndex].View);
                    rows.RemoveAt(e.OldStartingIndex);
                }
                return;
            }
            Rebuild();
        }

        private void OnDataSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ListDataSource.DisplayItems))
            {
                Rebuild();
            }
        }

        private void ApplyScrollOptions()
        {
            var horizontal = Orientation == Orientation.Horizontal;
            scrollView.Orientation = !IsScrollingEnabled
                ? ScrollOrientation.Neither
                : horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
            var visibility = IsScrollBarVisible ? ScrollBarVisibility.Default : ScrollBarVisibility.Never;
            scrollView.VerticalScrollBarVisibility = visibility;
            scrollView.HorizontalScrollBarVisibility = visibility;
        }

        private IEnumerable<object> DisplayItems()
        {
            if (DataSource != null)
            {
                return DataSource.DisplayItems;
            }
            return ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>();
        }

        /// <summary>
        /// Rebuilds every row, not only the one that changed, so any state held in the item views,
        /// such as an open swipe, is lost; SfListView keeps and reuses its item views instead.
        /// </summary>
        private void Rebuild()
        {
            if (scrollView == null)
            {
                return;
            }
            rows.Clear();
            ApplyScrollOptions();
            var horizontal = Orientation == Orientation.Horizontal;
            var span = LayoutManager is GridLayout grid && grid.SpanCount > 1 ? grid.SpanCount : 1;

            var collapsedLevel = int.MaxValue;
            foreach (var entry in DisplayItems())
            {
                if (entry is GroupResult group)
                {
                    if (group.Level > collapsedLevel)
                    {
                        continue;
                    }
                    collapsedLevel = group.IsExpand ? int.MaxValue : group.Level;
                    rows.Add(new Row(entry, true, CreateGroupHeader(group), null));
                    continue;
                }
                if (collapsedLevel != int.MaxValue)
                {
                    continue;
                }
                rows.Add(CreateItemRow(entry, horizontal));
            }

            Layout<View> panel;
            if (span > 1)
            {
                panel = ArrangeInGrid(span);
            }
            else
            {
                var stack = new StackLayout
                {
                    Spacing = 0,
                    Orientation = horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical
                };
                foreach (var row in rows)
                {
                    stack.Children.Add(row.View);
                }
                panel = stack;
            }

            loadMoreFooter = null;
            if (LoadMoreOption != LoadMoreOption.None)
            {
                loadMoreFooter = CreateLoadMoreFooter();
                if (panel is Grid footerGrid)
                {
                    Grid.SetRow(loadMoreFooter, footerGrid.RowDefinitions.Count);
                    Grid.SetColumnSpan(loadMoreFooter, span);
                }
                panel.Children.Add(loadMoreFooter);
            }
            scrollView.Content = panel;
            UpdateSelectionVisuals();
            UpdateLoadMoreFooter();
        }

        private Grid ArrangeInGrid(int span)
        {
            var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            for (var i = 0; i < span; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            var rowIndex = -1;
            var column = span;
            foreach (var row in rows)
            {
                if (row.IsGroupHeader || column >= span)
                {
                    rowIndex++;
                    column = 0;
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                Grid.SetRow(row.View, rowIndex);
                Grid.SetColumn(row.View, column);
                if (row.IsGroupHeader)
                {
                    Grid.SetColumnSpan(row.View, span);
                    column = span;
                }
                else
                {
                    column++;
                }
                grid.Children.Add(row.View);
            }
            return grid;
        }

        private View CreateGroupHeader(GroupResult group)
        {
            var header = CreateFromTemplate(GroupHeaderTemplate, group) ?? new Label { Text = group.Key?.ToString() };
            header.BindingContext = group;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                if (AllowGroupExpandCollapse)
                {
                    group.IsExpand = !group.IsExpand;
                    Rebuild();
                }
            };
            header.GestureRecognizers.Add(tap);
            return header;
        }

        private Row CreateItemRow(object item, bool horizontal)
        {
            var selected = SelectedItems.Contains(item);
            var template = selected && SelectedItemTemplate != null ? SelectedItemTemplate : ItemTemplate;
            var itemView = CreateFromTemplate(template, item) ?? new Label { Text = item?.ToString() };
            itemView.BindingContext = item;

            var container = new ContentView { Padding = ItemSpacing, Content = itemView };
            if (AutoFitMode == AutoFitMode.None)
            {
                if (horizontal)
                {
                    container.WidthRequest = ItemSize;
                }
                else
                {
                    container.HeightRequest = ItemSize;
                }
            }
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => OnItemTapped(item);
            container.GestureRecognizers.Add(tap);

            if (!AllowSwiping || RightSwipeTemplate == null)
            {
                return new Row(item, false, container, null) { Container = container, WasSelected = selected };
            }
            var swipeContent = CreateFromTemplate(RightSwipeTemplate, item) ?? new ContentView();
            swipeContent.BindingContext = item;
            var swipe = new SwipeView
            {
                Content = container,
                RightItems = new SwipeItems
                {
                    new SwipeItemView { Content = swipeContent, WidthRequest = SwipeOffset }
                }
            };
            swipe.RightItems.Mode = SwipeMode.Reveal;
            return new Row(item, false, swipe, swipe) { Container = container, WasSelected = selected };
        }

        private View CreateFromTemplate(DataTemplate template, object item)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }
            var content = template?.CreateContent();
            if (content is ViewCell cell)
            {
                return cell.View;
            }
            return content as View;
        }

        private ContentView CreateLoadMoreFooter()
        {
            var footer = new ContentView
            {
                Content = CreateFromTemplate(LoadMoreTemplate, null) ?? new Label { Text = "Load More", HorizontalTextAlignment = TextAlignment.Center }
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                if (LoadMoreOption == LoadMoreOption.Manual)
                {
                    RequestLoadMore();
                }
            };
            footer.GestureRecognizers.Add(tap);
            return footer;
        }

        private void UpdateLoadMoreFooter()
        {
            if (loadMoreFooter != null)
            {
                loadMoreFooter.IsVisible = LoadMoreOption == LoadMoreOption.Manual || IsBusy;
            }
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            if (LoadMoreOption != LoadMoreOption.Auto && LoadMoreOption != LoadMoreOption.AutoOnScroll)
            {
                return;
            }
            var atEnd = Orientation == Orientation.Horizontal
                ? e.ScrollX + scrollView.Width >= scrollView.ContentSize.Width - 1
                : e.ScrollY + scrollView.Height >= scrollView.ContentSize.Height - 1;
            if (atEnd)
            {
                RequestLoadMore();
            }
        }

        private void RequestLoadMore()
        {
            var command = LoadMoreCommand;
            var parameter = LoadMoreCommandParameter;
            if (!IsBusy && command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        private void OnItemTapped(object item)
        {
            var args = new ItemTappedEventArgs(item);
            ItemTapped?.Invoke(this, args);
            var command = TapCommand;
            if (command != null && command.CanExecute(args))
            {
                command.Execute(args);
            }
            if (SelectionGesture == TouchGesture.Tap)
            {
                SelectByTap(item);
            }
        }

        private void SelectByTap(object item)
        {
            var selection = SelectedItems;
            switch (SelectionMode)
            {
                case SelectionMode.None:
                    return;
                case SelectionMode.Single:
                    SelectedItem = item;
                    return;
                case SelectionMode.SingleDeselect:
                    SelectedItem = Equals(SelectedItem, item) ? null : item;
                    return;
                case SelectionMode.Multiple:
                    updatingSelection = true;
                    if (selection.Contains(item))
                    {
                        selection.Remove(item);
                        if (Equals(SelectedItem, item))
                        {
                            SelectedItem = selection.LastOrDefault();
                        }
                    }
                    else
                    {
                        selection.Add(item);
                        SelectedItem = item;
                    }
                    updatingSelection = false;
                    return;
            }
        }

        private void UpdateSelectionVisuals()
        {
            if (SelectedItemTemplate != null && rows.Any(r => !r.IsGroupHeader && r.WasSelected != SelectedItems.Contains(r.Data)))
            {
                Rebuild();
                return;
            }
            foreach (var row in rows.Where(r => !r.IsGroupHeader))
            {
                row.WasSelected = SelectedItems.Contains(row.Data);
                row.Container.BackgroundColor = row.WasSelected ? SelectionBackgroundColor : Color.Default;
            }
        }

        private class Row
        {
            public Row(object data, bool isGroupHeader, View view, SwipeView swipe)
            {
                Data = data;
                IsGroupHeader = isGroupHeader;
                View = view;
                Swipe = swipe;
            }

            public object Data { get; }

            public bool IsGroupHeader { get; }

            public View View { get; }

            public SwipeView Swipe { get; }

            public ContentView Container { get; set; }

            public bool WasSelected { get; set; }
        }
    }
}
