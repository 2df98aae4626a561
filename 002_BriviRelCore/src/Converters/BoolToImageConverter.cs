using System;
using System.Globalization;
using Xamarin.Forms;

namespace BriviRel.Core.Converters
{
    /// <summary>A group header's arrow (the follow-papers tabs): up while the group is open, down while it is closed.</summary>
    public class BoolToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool expanded && expanded ? "ic_sortup" : "ic_sortdown";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
