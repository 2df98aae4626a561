// Stand-in for Syncfusion.SfTabView.XForms (not served by any registry here): SfTabView, a ContentView
// that keeps every tab's Content in its visual tree and shows only the one at SelectedIndex (two-way);
// a change of selection raises SelectionChanged. Tab headers are not drawn.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    public enum TabDisplayMode
    {
        Text
    }

    public enum SelectionIndicatorPosition
    {
        Fill,
        Bottom
    }

    public class TabItemCollection : ObservableCollection<SfTabItem>
    {
    }

    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(TabItemCollection), typeof(SfTabView), null,
                propertyChanged: OnItemsChanged,
                defaultValueCreator: bindable => CreateItems((SfTabView)bindable));

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
                propertyChanged: OnSelectedIndexChanged);

        /// <summary>
        /// DisplayMode, TabHeight, VisibleHeaderCount and EnableSwiping are only stored in this
        /// stub. No header strip is drawn and no swipe gesture is attached, so nothing reads them.
        /// Syncfusion's control, by contrast, uses them to lay out its headers and to change tab on
        /// a swipe.
        /// </summary>
        public static readonly BindableProperty DisplayModeProperty =
            BindableProperty.Create(nameof(DisplayMode), typeof(TabDisplayMode), typeof(SfTabView), TabDisplayMode.Text);

        public static readonly BindableProperty TabHeightProperty =
            BindableProperty.Create(nameof(TabHeight), typeof(double), typeof(SfTabView), 48d);

        public static readonly BindableProperty VisibleHeaderCountProperty =
            BindableProperty.Create(nameof(VisibleHeaderCount), typeof(int), typeof(SfTabView), -1);

        public static readonly BindableProperty EnableSwipingProperty =
            BindableProperty.Create(nameof(EnableSwiping), typeof(bool), typeof(SfTabView), true);

        /// <summary>
        /// The indicator settings are kept, but no selection indicator is drawn here, unlike
        /// Syncfusion, which marks the selected header with it.
        /// </summary>
        public static readonly BindableProperty SelectionIndicatorSettingsProperty =
            BindableProperty.Create(nameof(SelectionIndicatorSettings), typeof(SelectionIndicatorSettings), typeof(SfTabView), null,
                defaultValueCreator: bindable => new SelectionIndicatorSettings());

        private readonly Grid host = new Grid { RowSpacing = 0, ColumnSpacing = 0 };

        public SfTabView()
        {
            base.Content = host;
        }

        public event EventHandler<TabSelectionChangedEventArgs> SelectionChanged;

        public TabItemCollection Items
        {
            get { return (TabItemCollection)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public TabDisplayMode DisplayMode
        {
            get { return (TabDisplayMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        public double TabHeight
        {
            get { return (double)GetValue(TabHeightProperty); }
            set { SetValue(TabHeightProperty, value); }
        }

        public int VisibleHeaderCount
        {
            get { return (int)GetValue(VisibleHeaderCountProperty); }
            set { SetValue(VisibleHeaderCountProperty, value); }
        }

        public bool EnableSwiping
        {
            get { return (bool)GetValue(EnableSwipingProperty); }
            set { SetValue(EnableSwipingProperty, value); }
        }

        public SelectionIndicatorSettings SelectionIndicatorSettings
        {
            get { return (SelectionIndicatorSettings)GetValue(SelectionIndicatorSettingsProperty); }
            set { SetValue(SelectionIndicatorSettingsProperty, value); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var item in Items)
            {
                SetInheritedBindingContext(item, BindingContext);
            }
        }

        private static TabItemCollection CreateItems(SfTabView tabView)
        {
            var items = new TabItemCollection();
            items.CollectionChanged += tabView.OnItemsCollectionChanged;
            return items;
        }

        private static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tabView = (SfTabView)bindable;
            if (oldValue is TabItemCollection oldItems)
            {
                oldItems.CollectionChanged -= tabView.OnItemsCollectionChanged;
            }
            if (newValue is TabItemCollection newItems)
            {
                newItems.CollectionChanged += tabView.OnItemsCollectionChanged;
            }
            tabView.Rebuild();
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        private static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tabView = (SfTabView)bindable;
            tabView.ShowSelected();
            tabView.SelectionChanged?.Invoke(tabView, new TabSelectionChangedEventArgs((int)newValue));
        }

        internal void Rebuild()
        {
            host.Children.Clear();
            foreach (var item in Items)
            {
                item.Parent = this;
                if (item.Content != null)
                {
                    host.Children.Add(item.Content);
                }
            }
            ShowSelected();
        }

        private void ShowSelected()
        {
            var items = Items;
            for (var i = 0; i < items.Count; i++)
            {
                if (items[i].Content != null)
                {
                    items[i].Content.IsVisible = i == SelectedIndex;
                }
            }
        }
    }

    // An Element, so Title/colours can use markup extensions and AppThemeBinding; its parent is the tab view.
    [ContentProperty(nameof(Content))]
    public class SfTabItem : Element
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfTabItem), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfTabItem)bindable).OnContentChanged());

        /// <summary>
        /// Title and the title font and selection colours are only stored here. With no header
        /// drawn they never appear on screen, whereas Syncfusion shows them in the tab's header.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(SfTabItem), null);

        public static readonly BindableProperty TitleFontColorProperty =
            BindableProperty.Create(nameof(TitleFontColor), typeof(Color), typeof(SfTabItem), Color.Default);

        public static readonly BindableProperty TitleFontSizeProperty =
            BindableProperty.Create(nameof(TitleFontSize), typeof(double), typeof(SfTabItem), 14d);

        public static readonly BindableProperty TitleFontAttributesProperty =
            BindableProperty.Create(nameof(TitleFontAttributes), typeof(FontAttributes), typeof(SfTabItem), FontAttributes.None);

        public static readonly BindableProperty SelectionColorProperty =
            BindableProperty.Create(nameof(SelectionColor), typeof(Color), typeof(SfTabItem), Color.Default);

        public View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public Color TitleFontColor
        {
            get { return (Color)GetValue(TitleFontColorProperty); }
            set { SetValue(TitleFontColorProperty, value); }
        }

        public double TitleFontSize
        {
            get { return (double)GetValue(TitleFontSizeProperty); }
            set { SetValue(TitleFontSizeProperty, value); }
        }

        public FontAttributes TitleFontAttributes
        {
            get { return (FontAttributes)GetValue(TitleFontAttributesProperty); }
            set { SetValue(TitleFontAttributesProperty, value); }
        }

        public Color SelectionColor
        {
            get { return (Color)GetValue(SelectionColorProperty); }
            set { SetValue(SelectionColorProperty, value); }
        }

        private void OnContentChanged()
        {
            (Parent as SfTabView)?.Rebuild();
        }
    }

    public class SelectionIndicatorSettings : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SelectionIndicatorSettings), Color.Default);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(SelectionIndicatorPosition), typeof(SelectionIndicatorSettings), SelectionIndicatorPosition.Bottom);

        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SelectionIndicatorSettings), 2d);

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public SelectionIndicatorPosition Position
        {
            get { return (SelectionIndicatorPosition)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }
    }

    public class TabSelectionChangedEventArgs : EventArgs
    {
        public TabSelectionChangedEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}
