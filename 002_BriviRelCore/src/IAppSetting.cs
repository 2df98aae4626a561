using System.Globalization;

namespace BriviRel.Core
{
    /// <summary>The phone's settings the pages read: the date format of the date pickers.</summary>
    public interface IAppSetting
    {
        string GetDatePickerFormat(CultureInfo culture);
    }
}
