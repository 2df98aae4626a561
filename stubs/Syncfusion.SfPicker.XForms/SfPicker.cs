// Stand-in for Syncfusion.SfPicker.XForms (not served by any registry here): SfPicker, a view that
// holds its columns of items (ItemsSource: one collection per column), their headers and the
// selected item (two-way; for several columns, one value per column). Nothing is drawn.
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public class SfPicker : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfPicker), null);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay);

        public static readonly BindableProperty ColumnHeaderTextColorProperty =
            BindableProperty.Create(nameof(ColumnHeaderTextColor), typeof(Color), typeof(SfPicker), Color.Default);

        public static readonly BindableProperty SelectedItemTextColorProperty =
            BindableProperty.Create(nameof(SelectedItemTextColor), typeof(Color), typeof(SfPicker), Color.Default);

        public static readonly BindableProperty ColumnHeaderTextProperty =
            BindableProperty.Create(nameof(ColumnHeaderText), typeof(object), typeof(SfPicker), null);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public object ColumnHeaderText
        {
            get { return GetValue(ColumnHeaderTextProperty); }
            set { SetValue(ColumnHeaderTextProperty, value); }
        }

        /// <summary>
        /// These plain settings are stored, but nothing in this stub reads them, so they change no
        /// display. Syncfusion's SfPicker instead draws its header, footer and column headers from
        /// such settings.
        /// </summary>
        public PickerMode PickerMode { get; set; }

        public bool ShowHeader { get; set; } = true;

        public bool ShowFooter { get; set; } = true;

        public bool ShowColumnHeader { get; set; }

        public Color BorderColor { get; set; }

        public Color ColumnHeaderTextColor
        {
            get { return (Color)GetValue(ColumnHeaderTextColorProperty); }
            set { SetValue(ColumnHeaderTextColorProperty, value); }
        }

        public Color SelectedItemTextColor
        {
            get { return (Color)GetValue(SelectedItemTextColorProperty); }
            set { SetValue(SelectedItemTextColorProperty, value); }
        }

        public double ColumnHeaderFontSize { get; set; }

        public double ColumnHeaderHeight { get; set; }

        public double PickerHeight { get; set; }

        public double SelectedItemFontSize { get; set; }

        public double UnSelectedItemFontSize { get; set; }
    }
}
