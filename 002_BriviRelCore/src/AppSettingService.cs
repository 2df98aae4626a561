using System.Globalization;
using Xamarin.Forms;

[assembly: Dependency(typeof(BriviRel.Core.AppSettingService))]

namespace BriviRel.Core
{
    /// <summary>The headless phone's IAppSetting: the pickers show dates in the culture's short date pattern.</summary>
    public class AppSettingService : IAppSetting
    {
        public string GetDatePickerFormat(CultureInfo culture)
        {
            return culture.DateTimeFormat.ShortDatePattern;
        }
    }
}
