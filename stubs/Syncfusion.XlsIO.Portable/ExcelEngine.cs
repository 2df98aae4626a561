// Stand-in for Syncfusion.XlsIO.Portable (not served by any registry here): the Excel engine the
// app creates for its exports; workbooks are written as real .xlsx files by ClosedXML.
using System;
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public class ExcelEngine : IDisposable
    {
        private readonly Application application = new Application();

        public IApplication Excel
        {
            get { return application; }
        }

        public void Dispose()
        {
            application.CloseAll();
        }

        private class Application : IApplication, IWorkbooks
        {
            private readonly List<Workbook> open = new List<Workbook>();

            public ExcelVersion DefaultVersion { get; set; } = ExcelVersion.Xlsx;

            public IWorkbooks Workbooks
            {
                get { return this; }
            }

            public IWorkbook Create(int worksheetCount)
            {
                var workbook = new Workbook(Math.Max(1, worksheetCount), DefaultVersion);
                open.Add(workbook);
                return workbook;
            }

            public void CloseAll()
            {
                foreach (var workbook in open)
                {
                    workbook.Close();
                }
                open.Clear();
            }
        }
    }

    internal class Workbook : IWorkbook, IWorksheets
    {
        private readonly XLWorkbook book = new XLWorkbook();
        private bool closed;

        public Workbook(int worksheetCount, ExcelVersion version)
        {
            Version = version;
            for (var i = 1; i <= worksheetCount; i++)
            {
                book.Worksheets.Add("Sheet" + i);
            }
        }

        public ExcelVersion Version { get; set; }

        public IWorksheets Worksheets
        {
            get { return this; }
        }

        public IWorksheet this[int index]
        {
            get { return new Worksheet(book.Worksheet(index + 1)); }
        }

        /// <summary>
        /// Always writes .xlsx whatever Version holds, whereas XlsIO saves in the format the
        /// workbook's version names.
        /// </summary>
        public void SaveAs(Stream stream)
        {
            book.SaveAs(stream);
        }

        public void Close()
        {
            if (!closed)
            {
                closed = true;
                book.Dispose();
            }
        }
    }

    internal class Worksheet : IWorksheet
    {
        private readonly IXLWorksheet sheet;

        public Worksheet(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public IRange Range
        {
            get { return new Range(sheet, sheet.Range(1, 1, 1, 1)); }
        }

        public IRange UsedRange
        {
            get { return new Range(sheet, sheet.RangeUsed() ?? sheet.Range(1, 1, 1, 1)); }
        }
    }
}
