/*
 * Turns values into what a transport order's card shows: an enum value into its text from the
 * string table, and an order's status into a colour. Both converters work one way only, and
 * binding back throws NotSupportedException.
 */
using System;
using System.Globalization;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using Xamarin.Forms;

namespace BriviRel.Core
{
    /// <summary>An enum value's text in the string table, under the key "{enum type}_{value}" (for instance TransportOrderStatusEnum_Selling).</summary>
    public class EnumResourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not an enum, null included, shows as an empty string. The key is
            // built from the value's own enum type, so a value of another enum type looks up a key
            // of its own.
            return value is Enum ? MobileResource.Get($"{value.GetType().Name}_{value}") : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The colour of a transport order's status on its card.</summary>
    public class TransportStatusColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a TransportOrderStatusEnum equal to one of the four listed cases gets its
            // colour. Any other status, and any value of another type, shows gray.
            switch (value)
            {
                case TransportOrderStatusEnum.Selling:
                    return Color.FromHex("#F39C12");
                case TransportOrderStatusEnum.DIEMDIDAQUA:
                    return Color.FromHex("#1E88E5");
                case TransportOrderStatusEnum.PassengerCounting:
                    return Color.FromHex("#43A047");
                case TransportOrderStatusEnum.DangThucHien:
                    return Color.FromHex("#673AB7");
                default:
                    return Color.Gray;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
