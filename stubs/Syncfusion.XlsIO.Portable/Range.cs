// Stand-in for Syncfusion.XlsIO.Portable (not served by any registry here): a block of cells and
// its style, written through to a ClosedXML worksheet.
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    internal class Range : IRange, IStyle, IFont
    {
        private readonly IXLWorksheet sheet;
        private readonly IXLRange range;

        public Range(IXLWorksheet sheet, IXLRange range)
        {
            this.sheet = sheet;
            this.range = range;
        }

        public IRange this[int row, int column]
        {
            get { return new Range(sheet, sheet.Range(row, column, row, column)); }
        }

        public IRange this[int row, int column, int lastRow, int lastColumn]
        {
            get { return new Range(sheet, sheet.Range(row, column, lastRow, lastColumn)); }
        }

        public string Text
        {
            set { range.Value = value; }
        }

        public ExcelHAlign HorizontalAlignment
        {
            set
            {
                range.Style.Alignment.Horizontal = value == ExcelHAlign.HAlignCenter
                    ? XLAlignmentHorizontalValues.Center
                    : XLAlignmentHorizontalValues.Left;
            }
        }

        public ExcelVAlign VerticalAlignment
        {
            // The value is ignored and cells are always centred vertically, whereas XlsIO applies
            // the alignment it is given.
            set { range.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center; }
        }

        public IStyle CellStyle
        {
            get { return this; }
        }

        ExcelKnownColors IStyle.ColorIndex
        {
            set { range.Style.Fill.BackgroundColor = ToColor(value); }
        }

        IFont IStyle.Font
        {
            get { return this; }
        }

        bool IFont.Bold
        {
            set { range.Style.Font.Bold = value; }
        }

        ExcelKnownColors IFont.Color
        {
            set { range.Style.Font.FontColor = ToColor(value); }
        }

        double IFont.Size
        {
            set { range.Style.Font.FontSize = value; }
        }

        public void Merge()
        {
            // The merged cell shows the first cell's content; the others are emptied.
            var first = range.FirstCell().Address;
            foreach (var cell in range.Cells())
            {
                if (!cell.Address.Equals(first))
                {
                    cell.Clear(XLClearOptions.Contents);
                }
            }
            range.Merge();
        }

        public void BorderAround()
        {
            range.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
            range.Style.Border.OutsideBorderColor = XLColor.Black;
        }

        /// <summary>
        /// The line style is ignored and the border is always thin, whereas XlsIO draws the style
        /// it is given.
        /// </summary>
        public void BorderInside(ExcelLineStyle lineStyle, ExcelKnownColors color)
        {
            range.Style.Border.InsideBorder = XLBorderStyleValues.Thin;
            range.Style.Border.InsideBorderColor = ToColor(color);
        }

        public void AutofitColumns()
        {
            sheet.Columns(range.FirstColumn().ColumnNumber(), range.LastColumn().ColumnNumber()).AdjustToContents();
        }

        private static XLColor ToColor(ExcelKnownColors color)
        {
            switch (color)
            {
                case ExcelKnownColors.Black:
                    return XLColor.Black;
                case ExcelKnownColors.White:
                    return XLColor.White;
                case ExcelKnownColors.Blue:
                    return XLColor.FromHtml("#0000FF");
                default:
                    return XLColor.FromHtml("#00CCFF");
            }
        }
    }
}
