/*
 * Shows a speed-over report page titled with the current unit's name, and lets a long press on a
 * data grid cell copy that cell's shown text to the clipboard. The constructor sets the title and
 * date format, then hooks the long-press handler. That handler maps the pressed position to row,
 * record and column indices, skips presses off a data row, and passes the record index and column
 * to ShowCopyMenu. ShowCopyMenu reads the cell's display text, offers a one-item action sheet,
 * copies on Copy and logs any error under the page title.
 */
using System;
using System.Threading;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Utilities;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedOversReportPage : ContentPage
    {
        public SpeedOversReportPage()
        {
            var unitName = App.CurrentUnitName;
            Title = string.Format(i18n.SpeedOverReportFormat, unitName);
            var ci = Thread.CurrentThread.CurrentCulture;
            // DateFormat has no setter, so it can only be assigned here in the constructor.
            DateFormat = DependencyService.Get<IAppSetting>().GetDatePickerFormat(ci);

            InitializeComponent();
            Disappearing += OnDisappearing;
            // This subscription comes after InitializeComponent because the dataGrid field is
            // created by that call.
            dataGrid.GridLongPressing += DataGrid_GridLongPressing;
        }
        /// <summary>The date format of the pickers, in the phone's culture.</summary>
        public string DateFormat { get; }

        /// <summary>Hooked by the constructor; the page holds nothing to release when it is left.</summary>
        private void OnDisappearing(object sender, EventArgs e)
        {
        }

        #region DATA GRID
        private object GetDataGridRecordAt(in int rowindex)
        {
            return dataGrid.GetRecordAtRowIndex(rowindex);
        }

        /// <summary>
        /// The caller does not await this method, so any exception is caught and logged here
        /// instead of leaving the handler.
        /// </summary>
        private async void ShowCopyMenu(long recordIndex, GridColumn column)
        {
            try
            {
                if (column == null) return;
                string dataText = dataGrid.GetCellDisplayText(recordIndex, column.MappingName);
                // Empty cells give no menu.
                if (string.IsNullOrEmpty(dataText)) return;
                var menuItems = new[] { i18n.Copy };

                // The sheet is shown on this page (the app's main page is tabbed, not a MasterDetailPage).
                var result = await DisplayActionSheet(column.HeaderText, i18n.Cancel, null, menuItems);

                // The sheet returns the chosen button's text; Cancel or a dismissal gives text
                // outside menuItems, so nothing is copied.
                foreach (var item in menuItems)
                {
                    if (result != item) continue;
                    if (result == i18n.Copy)
                    {
                        await Clipboard.SetTextAsync(dataText);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.WriteError(Title, ex);
            }
        }

        private void DataGrid_GridLongPressing(object sender, Syncfusion.SfDataGrid.XForms.GridLongPressingEventArgs e)
        {
            var rowindex = dataGrid.ResolveToRowIndex(e.RowColumnIndex.RowIndex);
            // The record index is used to read the cell text, while the row index is used only to
            // check that a record exists.
            var recordIndex = dataGrid.ResolveToRecordIndex(e.RowColumnIndex.RowIndex);

            var colindex = dataGrid.ResolveToGridVisibleColumnIndex(e.RowColumnIndex.ColumnIndex);

            // Row indices of 0 or less and negative column indices mean the press did not land on
            // a data row and visible column.
            if (rowindex <= 0 || colindex < 0) return;

            var record = GetDataGridRecordAt(rowindex);
            if (record == null) return;

            var column = e.Column;
            if (column == null) return;

            ShowCopyMenu(recordIndex, column);
        }

        /// <summary>
        /// Each read builds a new template whose label binds to the whole binding context, with the
        /// grid passed to the converter as its parameter.
        /// </summary>
        private DataTemplate TotalDistanceSummaryTemplate => new DataTemplate(() =>
        {
            var label = new Label
            {
                FontSize = (double)GetStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, new Binding(".",
                converter: (IValueConverter)GetStaticResource("SummarySpeedOverTotalDistanceConverter"),
                converterParameter: dataGrid));

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { label }
            };
        });
        #endregion
    }
}
