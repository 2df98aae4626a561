// Stand-in for Syncfusion.SfDataGrid.XForms (not served by any registry here): arguments of the
// grid events that the app handles, and the row/column position they carry.
using System;
using System.Collections.Generic;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>Row 0 is the header row; record n is row n + 1.</summary>
    public struct RowColumnIndex
    {
        public RowColumnIndex(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public int RowIndex { get; }

        public int ColumnIndex { get; }
    }

    public class GridLongPressingEventArgs : EventArgs
    {
        public GridLongPressingEventArgs(RowColumnIndex rowColumnIndex, GridColumn column)
        {
            RowColumnIndex = rowColumnIndex;
            Column = column;
        }

        public RowColumnIndex RowColumnIndex { get; }

        public GridColumn Column { get; }
    }

    public class DataGridSelectionChangedEventArgs : EventArgs
    {
        public DataGridSelectionChangedEventArgs(IList<object> addedItems)
        {
            AddedItems = addedItems;
        }

        public IList<object> AddedItems { get; }
    }

    public class GridRecordClickEventArgs : EventArgs
    {
    }

    /// <summary>A scroll of the grid's rows.</summary>
    public class ScrollEventArgs : EventArgs
    {
    }
}
