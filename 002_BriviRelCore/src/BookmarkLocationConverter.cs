/*
 * Picks the bookmark icon's colour from a bool: true gives the PrimaryColor resource, and anything
 * else, including null or a non-bool, gives GrayColor2, falling back to blue or grey when that
 * resource is missing.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BriviRel.Core
{
    /// <summary>The bookmark icon's colour: the primary colour for a bookmarked place, else grey.</summary>
    public class BookmarkLocationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool bookmarked && bookmarked
                ? ConverterValue.ToColorResource("PrimaryColor", Color.Blue)
                : ConverterValue.ToColorResource("GrayColor2", Color.Gray);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
