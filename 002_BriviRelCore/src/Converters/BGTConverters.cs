using System;
using System.Globalization;
using Xamarin.Forms;

namespace BriviRel.Core.Converters
{
    /// <summary>The forwarding list's row: a tick when the vehicle's data is forwarded, a cross when not.</summary>
    public class BGTIsForwardConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool forwarded && forwarded ? "ic_checked.png" : "ic_close.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The row's transport type, or "-" when none is set.</summary>
    public class BGTTranportTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrWhiteSpace(value?.ToString()) ? "-" : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The row's managing province, or "-" when none is set.</summary>
    public class BGTProvinceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrWhiteSpace(value?.ToString()) ? "-" : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A row's field in black when set (text or a number above 0), in red when it still has to be entered.</summary>
    public class BGTHasDataColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsSet(value) ? Color.Black : Color.Red;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

        internal static bool IsSet(object value) => value is string ? ConverterValue.HasData(value) : ConverterValue.TryGetDouble(value, out var number) && number > 0;
    }

    /// <summary>A row's tonnage or seats, or "-" when 0.</summary>
    public class BGTIsNullPayloadConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return BGTHasDataColorConverter.IsSet(value) ? System.Convert.ToString(value, culture) : "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
