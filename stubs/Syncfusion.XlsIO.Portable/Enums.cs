// Stand-in for Syncfusion.XlsIO.Portable (not served by any registry here): the option enums the
// app's Excel exports use.
namespace Syncfusion.XlsIO
{
    /// <summary>Both values write an .xlsx workbook.</summary>
    public enum ExcelVersion
    {
        Excel2013,
        Xlsx
    }

    public enum ExcelHAlign
    {
        HAlignLeft,
        HAlignCenter
    }

    public enum ExcelVAlign
    {
        VAlignCenter
    }

    public enum ExcelLineStyle
    {
        Thin
    }

    public enum ExcelKnownColors
    {
        Black,
        White,
        Blue,
        Sky_blue
    }
}
