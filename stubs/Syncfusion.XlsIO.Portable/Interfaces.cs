// Stand-in for Syncfusion.XlsIO.Portable (not served by any registry here): the workbook object
// model the app's Excel exports write through (engine -> application -> workbooks -> worksheet
// -> ranges and their styles).
using System.IO;

namespace Syncfusion.XlsIO
{
    public interface IApplication
    {
        ExcelVersion DefaultVersion { get; set; }

        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks
    {
        /// <summary>A new workbook with the given number of empty worksheets.</summary>
        IWorkbook Create(int worksheetCount);
    }

    public interface IWorkbook
    {
        ExcelVersion Version { get; set; }

        IWorksheets Worksheets { get; }

        /// <summary>Writes the workbook as .xlsx to the stream.</summary>
        void SaveAs(Stream stream);

        void Close();
    }

    public interface IWorksheets
    {
        /// <summary>Worksheets are counted from 0.</summary>
        IWorksheet this[int index] { get; }
    }

    public interface IWorksheet
    {
        /// <summary>The whole sheet; index it as Range[row, column] or Range[row, column, lastRow, lastColumn], counted from 1.</summary>
        IRange Range { get; }

        /// <summary>From the first to the last cell that holds something.</summary>
        IRange UsedRange { get; }
    }

    public interface IRange
    {
        IRange this[int row, int column] { get; }

        IRange this[int row, int column, int lastRow, int lastColumn] { get; }

        /// <summary>Writes the text into every cell of the range.</summary>
        string Text { set; }

        ExcelHAlign HorizontalAlignment { set; }

        ExcelVAlign VerticalAlignment { set; }

        IStyle CellStyle { get; }

        void Merge();

        /// <summary>A thin black border around the range.</summary>
        void BorderAround();

        void BorderInside(ExcelLineStyle lineStyle, ExcelKnownColors color);

        /// <summary>Widens the range's columns to fit their contents.</summary>
        void AutofitColumns();
    }

    public interface IStyle
    {
        /// <summary>The cells' fill color.</summary>
        ExcelKnownColors ColorIndex { set; }

        IFont Font { get; }
    }

    public interface IFont
    {
        bool Bold { set; }

        ExcelKnownColors Color { set; }

        double Size { set; }
    }
}
