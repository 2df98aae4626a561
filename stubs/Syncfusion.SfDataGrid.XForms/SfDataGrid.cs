// Stand-in for Syncfusion.SfDataGrid.XForms (not served by any registry here): a data grid that
// lays out a header row and one row per record of ItemsSource in a Xamarin.Forms Grid inside a
// ScrollView, sorts on header taps, selects rows on cell taps (raising SelectionChanged) and
// holds its table summary rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public class SfDataGrid : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfDataGrid), null, propertyChanged: OnItemsSourceChanged);

        private readonly ScrollView scrollView;
        private readonly List<SortState> sorts = new List<SortState>();
        private readonly List<object> selectedItems = new List<object>();
        private List<object> records = new List<object>();
        private INotifyCollectionChanged observedSource;
        private ColumnSizer columnSizer;
        private DataGridStyle gridStyle;

        public SfDataGrid()
        {
            Columns = new ObservableCollection<GridColumn>();
            Columns.CollectionChanged += (sender, e) => Refresh();
            TableSummaryRows = new ObservableCollection<GridTableSummaryRow>();
            SelectionController = new GridSelectionController(this);
            scrollView = new ScrollView { Orientation = ScrollOrientation.Both };
            Content = scrollView;
            Refresh();
        }

        public event EventHandler<DataGridSelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<GridLongPressingEventArgs> GridLongPressing;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ObservableCollection<GridColumn> Columns { get; }

        /// <summary>
        /// Summary rows are only held. No row is laid out for them, whereas the real grid shows
        /// table summary rows with the records.
        /// </summary>
        public ObservableCollection<GridTableSummaryRow> TableSummaryRows { get; set; }

        public GridSelectionController SelectionController { get; }

        /// <summary>When true and no columns are given, one text column is made per record property.</summary>
        public bool AutoGenerateColumns { get; set; } = true;

        public ColumnSizer ColumnSizer
        {
            get { return columnSizer; }
            set
            {
                columnSizer = value;
                Refresh();
            }
        }

        public DataGridStyle GridStyle
        {
            get { return gridStyle; }
            set
            {
                gridStyle = value;
                Refresh();
            }
        }

        /// <summary>The app theme's grid style, held.</summary>
        public DataGridStyle Theme { get; set; }

        public SortingMode SortingMode { get; set; }

        /// <summary>When true a third tap on a sorted header removes that column's sort.</summary>
        public bool AllowTriStateSorting { get; set; }

        public SelectionMode SelectionMode { get; set; }

        public NavigationMode NavigationMode { get; set; }

        /// <summary>
        /// This option and the drag, resize, group-drop-area and load-more options below are stored
        /// but never read in this stub. The real grid freezes rows, shows a group drop area, lets
        /// columns and rows be dragged, lets columns be resized and offers loading more records.
        /// </summary>
        public int FrozenRowsCount { get; set; }

        public bool ShowGroupDropArea { get; set; }

        public bool AllowDraggingColumns { get; set; }

        public bool AllowDraggingRows { get; set; }

        public bool AllowResizingColumn { get; set; }

        public bool AllowDiagonalScrolling { get; set; }

        public bool AllowLoadMore { get; set; }

        public ScrollingMode ScrollingMode { get; set; }

        public VerticalOverScrollMode VerticalOverScrollMode { get; set; }

        /// <summary>The record shown at a row index (row 0 is the header), or null.</summary>
        public object GetRecordAtRowIndex(int rowIndex)
        {
            var recordIndex = ResolveToRecordIndex(rowIndex);
            return recordIndex < 0 ? null : records[recordIndex];
        }

        public int ResolveToRowIndex(int recordIndex)
        {
            return recordIndex < 0 || recordIndex >= records.Count ? -1 : recordIndex + 1;
        }

        public int ResolveToRecordIndex(int rowIndex)
        {
            var recordIndex = rowIndex - 1;
            return recordIndex < 0 || recordIndex >= records.Count ? -1 : recordIndex;
        }

        /// <summary>The column index if that column exists, else -1.</summary>
        public int ResolveToGridVisibleColumnIndex(int columnIndex)
        {
            return columnIndex < 0 || columnIndex >= Columns.Count ? -1 : columnIndex;
        }

        /// <summary>The text of a record's property as a cell shows it, or null.</summary>
        public string GetCellDisplayText(long recordIndex, string mappingName)
        {
            if (recordIndex < 0 || recordIndex >= records.Count)
            {
                return null;
            }
            return FormatValue(GetValue(records[(int)recordIndex], mappingName));
        }

        /// <summary>Lets go of the rows shown.</summary>
        public void Dispose()
        {
            records.Clear();
            scrollView.Content = null;
        }

        /// <summary>Raises GridLongPressing for a cell; a platform's long-press gesture calls this.</summary>
        protected virtual void OnGridLongPressing(GridLongPressingEventArgs e)
        {
            GridLongPressing?.Invoke(this, e);
        }

        internal void ClearSelections()
        {
            if (selectedItems.Count == 0)
            {
                return;
            }
            selectedItems.Clear();
            UpdateSelectionVisuals();
            SelectionChanged?.Invoke(this, new DataGridSelectionChangedEventArgs(new List<object>()));
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (SfDataGrid)bindable;
            if (grid.observedSource != null)
            {
                grid.observedSource.CollectionChanged -= grid.OnSourceCollectionChanged;
            }
            grid.observedSource = newValue as INotifyCollectionChanged;
            if (grid.observedSource != null)
            {
                grid.observedSource.CollectionChanged += grid.OnSourceCollectionChanged;
            }
            grid.selectedItems.Clear();
            grid.Refresh();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Each change rebuilds a view for every record and column. The real grid creates views
        /// only for the rows in view and reuses them while scrolling.
        /// </summary>
        private void Refresh()
        {
            if (scrollView == null)
            {
                return;
            }
            var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (AutoGenerateColumns && Columns.Count == 0 && items.Count > 0 && items[0] != null)
            {
                // Adding the columns re-enters Refresh through Columns.CollectionChanged.
                foreach (var property in items[0].GetType().GetRuntimeProperties().Where(p => p.GetMethod != null && p.GetMethod.IsPublic && !p.GetMethod.IsStatic && p.GetIndexParameters().Length == 0))
                {
                    Columns.Add(new GridColumn { MappingName = property.Name });
                }
                return;
            }
            records = Sort(items);
            scrollView.Content = BuildTable();
        }

        private List<object> Sort(List<object> items)
        {
            if (sorts.Count == 0)
            {
                return items;
            }
            IOrderedEnumerable<object> ordered = null;
            foreach (var sort in sorts)
            {
                var name = sort.Column.MappingName;
                Func<object, object> key = item => GetValue(item, name);
                if (ordered == null)
                {
                    ordered = sort.Descending ? items.OrderByDescending(key, ValueComparer.Instance) : items.OrderBy(key, ValueComparer.Instance);
                }
                else
                {
                    ordered = sort.Descending ? ordered.ThenByDescending(key, ValueComparer.Instance) : ordered.ThenBy(key, ValueComparer.Instance);
                }
            }
            return ordered.ToList();
        }

        private Grid BuildTable()
        {
            var style = GridStyle as DefaultStyle;
            var table = new Grid
            {
                RowSpacing = style?.GridCellBorderWidth ?? 1,
                ColumnSpacing = style?.GridCellBorderWidth ?? 1
            };
            foreach (var column in Columns)
            {
                table.ColumnDefinitions.Add(new ColumnDefinition { Width = GetColumnWidth(column) });
            }
            table.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (var c = 0; c < Columns.Count; c++)
            {
                var column = Columns[c];
                var header = CreateView(column.HeaderTemplate, null) ?? new SfLabel { Text = column.HeaderText, HorizontalTextAlignment = column.TextAlignment };
                header.Margin = new Thickness(0, 0, 0, style?.HeaderCellBorderWidth ?? 0);
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => OnHeaderTapped(column);
                header.GestureRecognizers.Add(tap);
                table.Children.Add(header, c, 0);
            }
            for (var r = 0; r < records.Count; r++)
            {
                var record = records[r];
                table.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                for (var c = 0; c < Columns.Count; c++)
                {
                    var column = Columns[c];
                    var cell = CreateView(column.GetCellTemplate(), record)
                        ?? new SfLabel { Text = FormatValue(GetValue(record, column.MappingName), column.Format), HorizontalTextAlignment = column.TextAlignment };
                    var container = new ContentView { Content = cell, BindingContext = record };
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (sender, e) => OnRecordTapped(record);
                    container.GestureRecognizers.Add(tap);
                    table.Children.Add(container, c, r + 1);
                }
            }
            UpdateSelectionVisuals(table);
            return table;
        }

        private GridLength GetColumnWidth(GridColumn column)
        {
            var sizer = column.ColumnSizer != ColumnSizer.None ? column.ColumnSizer : ColumnSizer;
            if (!double.IsNaN(column.Width) || sizer == ColumnSizer.None)
            {
                return new GridLength(double.IsNaN(column.Width) ? 100 : column.Width);
            }
            return sizer == ColumnSizer.Star ? GridLength.Star : GridLength.Auto;
        }

        private View CreateView(DataTemplate template, object record)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(record, this);
            }
            var content = template?.CreateContent();
            var view = content is ViewCell cell ? cell.View : content as View;
            if (view != null && record != null)
            {
                view.BindingContext = record;
            }
            return view;
        }

        private void OnHeaderTapped(GridColumn column)
        {
            if (SortingMode == SortingMode.None || string.IsNullOrEmpty(column.MappingName))
            {
                return;
            }
            var existing = sorts.FirstOrDefault(s => s.Column == column);
            if (existing == null)
            {
                if (SortingMode == SortingMode.Single)
                {
                    sorts.Clear();
                }
                sorts.Add(new SortState { Column = column });
            }
            else if (!existing.Descending)
            {
                existing.Descending = true;
            }
            else if (AllowTriStateSorting)
            {
                sorts.Remove(existing);
            }
            else
            {
                existing.Descending = false;
            }
            Refresh();
        }

        /// <summary>
        /// Every selecting tap keeps exactly one record, even when SelectionMode is Extended. The
        /// real grid lets several rows be selected in its Multiple and Extended modes.
        /// </summary>
        private void OnRecordTapped(object record)
        {
            if (SelectionMode == SelectionMode.None || selectedItems.Contains(record))
            {
                return;
            }
            selectedItems.Clear();
            selectedItems.Add(record);
            UpdateSelectionVisuals();
            SelectionChanged?.Invoke(this, new DataGridSelectionChangedEventArgs(new List<object> { record }));
        }

        private void UpdateSelectionVisuals(Grid table = null)
        {
            table = table ?? scrollView.Content as Grid;
            if (table == null)
            {
                return;
            }
            foreach (var container in table.Children.OfType<ContentView>().Where(v => Grid.GetRow(v) > 0))
            {
                container.BackgroundColor = selectedItems.Contains(container.BindingContext) ? Color.FromHex("#E3F4FC") : Color.Default;
            }
        }

        private static object GetValue(object record, string mappingName)
        {
            if (record == null || string.IsNullOrEmpty(mappingName))
            {
                return null;
            }
            var value = record;
            foreach (var name in mappingName.Split('.'))
            {
                var property = value?.GetType().GetRuntimeProperty(name);
                if (property == null)
                {
                    return null;
                }
                value = property.GetValue(value);
            }
            return value;
        }

        private static string FormatValue(object value, string format = null)
        {
            return value is IFormattable formattable ? formattable.ToString(format, CultureInfo.CurrentCulture) : value?.ToString();
        }

        private class SortState
        {
            public GridColumn Column { get; set; }

            public bool Descending { get; set; }
        }

        private class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                {
                    return x == null ? (y == null ? 0 : -1) : 1;
                }
                if (x is IComparable comparable && x.GetType() == y.GetType())
                {
                    return comparable.CompareTo(y);
                }
                return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            }
        }
    }

    /// <summary>Clears the grid's row selection.</summary>
    public class GridSelectionController
    {
        private readonly SfDataGrid grid;

        internal GridSelectionController(SfDataGrid grid)
        {
            this.grid = grid;
        }

        public void ClearSelections()
        {
            grid.ClearSelections();
        }
    }
}
