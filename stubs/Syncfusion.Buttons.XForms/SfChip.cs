// Stand-in for Syncfusion.Buttons.XForms (not served by any registry here): SfChip (an SfButton) and
// SfChipGroup, which builds one view per ItemsSource item from ItemTemplate into ChipLayout and, when
// a chip is tapped, raises SelectionChanging (cancellable) before changing SelectedItem.
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfChip : SfButton
    {
    }

    public enum SfChipsType
    {
        Choice
    }

    public class SfChipGroup : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfChipGroup), null,
                propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfChipGroup), null,
                propertyChanged: OnLayoutInputChanged);

        public static readonly BindableProperty ChipLayoutProperty =
            BindableProperty.Create(nameof(ChipLayout), typeof(Layout<View>), typeof(SfChipGroup), null,
                propertyChanged: OnLayoutInputChanged);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfChipGroup), null, BindingMode.TwoWay);

        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(SfChipsType), typeof(SfChipGroup), SfChipsType.Choice);

        public static readonly BindableProperty ChipPaddingProperty =
            BindableProperty.Create(nameof(ChipPadding), typeof(Thickness), typeof(SfChipGroup), default(Thickness));

        /// <summary>
        /// The stub stores this and ChipPadding but never applies either to a chip, whereas
        /// SfChipGroup paints the selected chip with these colours.
        /// </summary>
        public static readonly BindableProperty SelectedChipBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedChipBackgroundColor), typeof(Color), typeof(SfChipGroup), Color.Default);

        public static readonly BindableProperty SelectedChipTextColorProperty =
            BindableProperty.Create(nameof(SelectedChipTextColor), typeof(Color), typeof(SfChipGroup), Color.Default);

        public event EventHandler<Syncfusion.Buttons.XForms.SfChip.SelectionChangingEventArgs> SelectionChanging;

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

        public Layout<View> ChipLayout
        {
            get { return (Layout<View>)GetValue(ChipLayoutProperty); }
            set { SetValue(ChipLayoutProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public SfChipsType Type
        {
            get { return (SfChipsType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        public Thickness ChipPadding
        {
            get { return (Thickness)GetValue(ChipPaddingProperty); }
            set { SetValue(ChipPaddingProperty, value); }
        }

        public Color SelectedChipBackgroundColor
        {
            get { return (Color)GetValue(SelectedChipBackgroundColorProperty); }
            set { SetValue(SelectedChipBackgroundColorProperty, value); }
        }

        public Color SelectedChipTextColor
        {
            get { return (Color)GetValue(SelectedChipTextColorProperty); }
            set { SetValue(SelectedChipTextColorProperty, value); }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var group = (SfChipGroup)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= group.OnItemsChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += group.OnItemsChanged;
            }
            group.BuildChips();
        }

        private static void OnLayoutInputChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfChipGroup)bindable).BuildChips();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildChips();
        }

        private void BuildChips()
        {
            var layout = ChipLayout ?? new StackLayout { Orientation = StackOrientation.Horizontal };
            layout.Children.Clear();
            if (ItemsSource != null)
            {
                foreach (var item in ItemsSource)
                {
                    layout.Children.Add(CreateChip(item));
                }
            }
            Content = layout;
        }

        private View CreateChip(object item)
        {
            View view = ItemTemplate?.CreateContent() as View;
            if (view == null)
            {
                view = new SfChip { Text = item?.ToString() };
            }
            view.BindingContext = item;
            var tap = new TapGestureRecognizer();
            // A tap changes the selection only through OnChipTapped, so a handler that sets Cancel
            // leaves SelectedItem as it was.
            tap.Tapped += (sender, e) => OnChipTapped(item);
            view.GestureRecognizers.Add(tap);
            return view;
        }

        // Choice: tapping another chip selects it in place of the current one; tapping the selected
        // chip clears the selection. Handlers may cancel the change.
        private void OnChipTapped(object item)
        {
            var current = SelectedItem;
            var args = new Syncfusion.Buttons.XForms.SfChip.SelectionChangingEventArgs();
            if (Equals(current, item))
            {
                args.RemovedItem = item;
            }
            else
            {
                args.AddedItem = item;
                args.RemovedItem = current;
            }
            SelectionChanging?.Invoke(this, args);
            if (!args.Cancel)
            {
                SelectedItem = args.AddedItem;
            }
        }
    }
}

namespace Syncfusion.Buttons.XForms
{
    // The app names the selection args as SfChip.SelectionChangingEventArgs with only
    // "using Syncfusion.Buttons.XForms;", so SfChip here is a type holding the nested args class.
    public static class SfChip
    {
        public class SelectionChangingEventArgs : EventArgs
        {
            public object AddedItem { get; set; }

            public object RemovedItem { get; set; }

            public bool Cancel { get; set; }
        }
    }
}
