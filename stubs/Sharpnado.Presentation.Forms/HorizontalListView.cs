// Stand-in for Sharpnado.Presentation.Forms (RenderedViews.HorizontalListView; not served by any
// registry here): builds one view per item of ItemsSource from ItemTemplate and lays them out in a
// grid of ColumnCount columns with the given item size, spacing and padding. Tapping an item runs
// TapCommand with the item, as the real list does.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace Sharpnado.Presentation.Forms.RenderedViews
{
    /// <summary>
    /// Only Grid is defined here; the library's enum also has Linear and Carousel.
    /// </summary>
    public enum HorizontalListViewLayout
    {
        Grid
    }

    /// <summary>
    /// Only Center is defined here; the library's enum also has None and Start.
    /// </summary>
    public enum SnapStyle
    {
        Center
    }

    public class HorizontalListView : ContentView
    {
        public static readonly BindableProperty CollectionPaddingProperty =
            BindableProperty.Create(nameof(CollectionPadding), typeof(Thickness), typeof(HorizontalListView), new Thickness(0),
                propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty ColumnCountProperty =
            BindableProperty.Create(nameof(ColumnCount), typeof(int), typeof(HorizontalListView), 1,
                propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty ItemHeightProperty =
            BindableProperty.Create(nameof(ItemHeight), typeof(double), typeof(HorizontalListView), 100d,
                propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(int), typeof(HorizontalListView), 0,
                propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty ItemWidthProperty =
            BindableProperty.Create(nameof(ItemWidth), typeof(double), typeof(HorizontalListView), 100d,
                propertyChanged: OnLayoutChanged);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HorizontalListView),
                propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(HorizontalListView),
                propertyChanged: OnLayoutChanged);

        /// <summary>
        /// ListLayout and SnapStyle are stored but never read. Every layout here is a fixed grid
        /// that neither scrolls nor snaps, whereas the library's list scrolls horizontally and uses
        /// them to choose its layout and snap point.
        /// </summary>
        public static readonly BindableProperty ListLayoutProperty =
            BindableProperty.Create(nameof(ListLayout), typeof(HorizontalListViewLayout), typeof(HorizontalListView),
                HorizontalListViewLayout.Grid);

        public static readonly BindableProperty SnapStyleProperty =
            BindableProperty.Create(nameof(SnapStyle), typeof(SnapStyle), typeof(HorizontalListView), SnapStyle.Center);

        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(HorizontalListView));

        public Thickness CollectionPadding
        {
            get { return (Thickness)GetValue(CollectionPaddingProperty); }
            set { SetValue(CollectionPaddingProperty, value); }
        }

        public int ColumnCount
        {
            get { return (int)GetValue(ColumnCountProperty); }
            set { SetValue(ColumnCountProperty, value); }
        }

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public int ItemSpacing
        {
            get { return (int)GetValue(ItemSpacingProperty); }
            set { SetValue(ItemSpacingProperty, value); }
        }

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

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

        public HorizontalListViewLayout ListLayout
        {
            get { return (HorizontalListViewLayout)GetValue(ListLayoutProperty); }
            set { SetValue(ListLayoutProperty, value); }
        }

        public SnapStyle SnapStyle
        {
            get { return (SnapStyle)GetValue(SnapStyleProperty); }
            set { SetValue(SnapStyleProperty, value); }
        }

        public ICommand TapCommand
        {
            get { return (ICommand)GetValue(TapCommandProperty); }
            set { SetValue(TapCommandProperty, value); }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (HorizontalListView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= list.OnCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += list.OnCollectionChanged;
            }
            list.BuildItems();
        }

        private static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((HorizontalListView)bindable).BuildItems();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildItems();
        }

        private void BuildItems()
        {
            var grid = new Grid
            {
                Padding = CollectionPadding,
                ColumnSpacing = ItemSpacing,
                RowSpacing = ItemSpacing
            };
            var columns = ColumnCount < 1 ? 1 : ColumnCount;
            for (var column = 0; column < columns; column++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = ItemWidth });
            }

            var index = 0;
            if (ItemsSource != null && ItemTemplate != null)
            {
                foreach (var item in ItemsSource)
                {
                    var row = index / columns;
                    if (row == grid.RowDefinitions.Count)
                    {
                        grid.RowDefinitions.Add(new RowDefinition { Height = ItemHeight });
                    }
                    var view = CreateItemView(item);
                    Grid.SetRow(view, row);
                    Grid.SetColumn(view, index % columns);
                    grid.Children.Add(view);
                    index++;
                }
            }
            Content = grid;
        }

        private View CreateItemView(object item)
        {
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template.CreateContent();
            var view = content is ViewCell cell ? cell.View : (View)content;
            view.BindingContext = item;

            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                if (TapCommand != null && TapCommand.CanExecute(item))
                {
                    TapCommand.Execute(item);
                }
            };
            view.GestureRecognizers.Add(tap);
            return view;
        }
    }
}
