using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.ModelViews;
using BriviRel.Core.Resources;
using Xamarin.Forms;

namespace BriviRel.Core
{
    /// <summary>Shared helpers for the converters in this file: reading numbers, dates and "has data".</summary>
    internal static class ConverterValue
    {
        public static bool TryGetDouble(object value, out double number)
        {
            number = 0;
            if (value == null || value is bool)
            {
                return false;
            }
            if (value is string text)
            {
                return double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number)
                    || double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number);
            }
            if (value is IConvertible)
            {
                try
                {
                    number = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        public static bool TryGetDateTime(object value, out DateTime date)
        {
            date = DateTime.MinValue;
            if (value is DateTime dateTime)
            {
                date = dateTime;
            }
            else if (value is DateTimeOffset dateTimeOffset)
            {
                date = dateTimeOffset.LocalDateTime;
            }
            else if (value is string text && !string.IsNullOrWhiteSpace(text))
            {
                if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                    && !DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return date != DateTime.MinValue;
        }

        public static string FormatDate(object value, object parameter, string defaultFormat)
        {
            if (TryGetDateTime(value, out var date))
            {
                var format = parameter as string;
                return date.ToString(string.IsNullOrEmpty(format) ? defaultFormat : format, CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        public static bool HasData(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is string text)
            {
                return !string.IsNullOrWhiteSpace(text);
            }
            if (value is ICollection collection)
            {
                return collection.Count > 0;
            }
            if (value is IEnumerable enumerable)
            {
                return enumerable.Cast<object>().Any();
            }
            return true;
        }

        public static bool IsTrue(object value)
        {
            if (value is bool flag)
            {
                return flag;
            }
            if (value is string text)
            {
                return bool.TryParse(text, out var parsed) && parsed;
            }
            return TryGetDouble(value, out var number) && number != 0;
        }

        public static string FormatDuration(TimeSpan time, bool withSeconds)
        {
            var parts = new List<string>();
            if (time.Days > 0)
            {
                parts.Add(time.Days + " ngày");
            }
            if (time.Hours > 0)
            {
                parts.Add(time.Hours + " giờ");
            }
            if (time.Minutes > 0 || (!withSeconds && parts.Count == 0))
            {
                parts.Add(time.Minutes + " phút");
            }
            if (withSeconds && (time.Seconds > 0 || parts.Count == 0))
            {
                parts.Add(time.Seconds + " giây");
            }
            return string.Join(" ", parts);
        }

        public static object ToColorResource(string key, Color fallback)
        {
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var color))
            {
                return color;
            }
            return fallback;
        }
    }

    /// <summary>Returns the opposite of a bool (null or non-bool counts as false, so gives true).</summary>
    public class InvertBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }
    }

    /// <summary>Turns a server image path into an image source: absolute URLs as they are, relative paths prefixed with RootUrl, empty gives null.</summary>
    public class AddRootImageConverter : IValueConverter
    {
        /// <summary>Base address put in front of relative image paths; set once the server address is known.</summary>
        public static string RootUrl { get; set; }

        public static ImageSource ToImageSource(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }
            if (Uri.TryCreate(path, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return ImageSource.FromUri(uri);
            }
            if (!string.IsNullOrEmpty(RootUrl) && Uri.TryCreate(RootUrl.TrimEnd('/') + "/" + path.TrimStart('/', '~'), UriKind.Absolute, out var rooted))
            {
                return ImageSource.FromUri(rooted);
            }
            return ImageSource.FromFile(path);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ToImageSource(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Same as AddRootImageConverter for the user avatar, but an empty avatar gives the local "avatar.png".</summary>
    public class AddRootImageAvatarCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var path = value as string;
            return string.IsNullOrWhiteSpace(path) ? ImageSource.FromFile("avatar.png") : AddRootImageConverter.ToImageSource(path);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Upper-cases a text (current culture); null gives an empty string.</summary>
    public class UpperCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().ToUpper(culture ?? CultureInfo.CurrentCulture) ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>Lower-cases a text (current culture); null gives an empty string.</summary>
    public class LowerCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().ToLower(culture ?? CultureInfo.CurrentCulture) ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>Formats a date and time as "dd/MM/yyyy HH:mm:ss" (a non-empty string parameter replaces the format); no date gives "".</summary>
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.FormatDate(value, parameter, "dd/MM/yyyy HH:mm:ss");
        }

        /// <summary>The text shown (an Entry's, two-way) leaves the date as it is.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    /// <summary>Formats a date as "dd/MM/yyyy" (a non-empty string parameter replaces the format); no date gives "".</summary>
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.FormatDate(value, parameter, "dd/MM/yyyy");
        }

        /// <summary>The date shown in a read-only entry is not read back.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    /// <summary>Formats a date as its month, "MM/yyyy"; no date gives "".</summary>
    public class MonthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.FormatDate(value, parameter, "MM/yyyy");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Formats the time of day as "HH:mm" (DateTime or TimeSpan); nothing gives "".</summary>
    public class TimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TimeSpan time)
            {
                return time.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
            }
            return ConverterValue.FormatDate(value, parameter, "HH:mm");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Formats a TimeSpan as total hours "HH:mm:ss" (hours past 24 are not folded into days); a string is shown as it is.</summary>
    public class FormatTimeSpan24h : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TimeSpan time)
            {
                return BriviRel.Utilities.DateTimeHelper.FormatTimeSpan24h(time);
            }
            return value as string ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Turns a number of seconds into "x ngày y giờ z phút t giây" (zero parts left out); no number gives "".</summary>
    public class SecondsToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (ConverterValue.TryGetDouble(value, out var seconds) && seconds >= 0)
            {
                return ConverterValue.FormatDuration(TimeSpan.FromSeconds(Math.Floor(seconds)), true);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Turns a number of minutes into the short "HH:mm" form with total hours (e.g. 1565 gives "26:05"); no number gives "".</summary>
    public class MinutesToStringShortConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (ConverterValue.TryGetDouble(value, out var minutes) && minutes >= 0)
            {
                var total = (long)Math.Floor(minutes);
                return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", total / 60, total % 60);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Shows a speed as whole "n km/h"; no number gives "0 km/h".</summary>
    public class VelocityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ConverterValue.TryGetDouble(value, out var speed);
            return string.Format(CultureInfo.InvariantCulture, "{0:0} km/h", speed);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Same rule as VelocityConverter ("n km/h"), under the name the vehicle look-up page declares.</summary>
    public class VelocityConverterUpdate : VelocityConverter
    {
    }

    /// <summary>True when the text is not null, empty or white space.</summary>
    public class NullOrEmptyToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Shows a distance as "n km" with up to two decimals; no number gives "0 km".</summary>
    public class KmConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ConverterValue.TryGetDouble(value, out var km);
            return string.Format(CultureInfo.InvariantCulture, "{0:0.##} km", km);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>True for an "on" state: bool true, a non-zero number, or the text "on"/"true" (any case).</summary>
    public class ShowOnOffToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string text)
            {
                return string.Equals(text.Trim(), "on", StringComparison.OrdinalIgnoreCase) || ConverterValue.IsTrue(text.Trim());
            }
            return ConverterValue.IsTrue(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Shows a fuel amount as "n lít" with up to two decimals; no number gives "".</summary>
    public class FuelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (ConverterValue.TryGetDouble(value, out var liters))
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0.##} lít", liters);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Shows the liters held by one bottle as "n lít/bình" with up to two decimals; no number gives "".</summary>
    public class NumberLitsOfPerBottleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (ConverterValue.TryGetDouble(value, out var liters))
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0.##} lít/bình", liters);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Shows a temperature as "n °C" with up to two decimals; no number gives "".</summary>
    public class TemperatureConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (ConverterValue.TryGetDouble(value, out var degrees))
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0.##} °C", degrees);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Turns minutes of driving into "x ngày y giờ z phút" (zero parts left out); no number gives "".</summary>
    public class MinutesOfDrivingTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (ConverterValue.TryGetDouble(value, out var minutes) && minutes >= 0)
            {
                return ConverterValue.FormatDuration(TimeSpan.FromMinutes(Math.Floor(minutes)), false);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Passes the TextChangedEventArgs through unchanged, since the search commands are DelegateCommand&lt;TextChangedEventArgs&gt;.</summary>
    public class TextChangedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as TextChangedEventArgs;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Passes a switch's state-changed event args through unchanged to the bound command.</summary>
    public class SwitchStateChangedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Passes a combo box's selection event args through unchanged to the bound command.</summary>
    public class SelectedComboxEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Passes a combo box's selection-changing event args through unchanged to the bound command.</summary>
    public class ComboBoxSelectionChangingEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Passes the chip's SelectionChangingEventArgs through unchanged, since SelectVehicleChannelCommand takes them.</summary>
    public class SelectionChangingEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Passes the chart's StateChangedEventArgs through unchanged, since the spline commands take them.</summary>
    public class StateChangedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Passes the ChartTrackballCreatedEventArgs through unchanged, since TrackballCreatedCommand takes them.</summary>
    public class ChartTrackballCreatedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>True when there is data: a non-blank text, a non-empty collection, or any other non-null object.</summary>
    public class HasDataConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.HasData(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>True when there is no data: null, a blank text or an empty collection (the opposite of HasDataConverter).</summary>
    public class IsEmptyDataConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !ConverterValue.HasData(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>True when the number is not zero (null or a non-number counts as zero, so gives false).</summary>
    public class ZeroBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.TryGetDouble(value, out var number) && number != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>True when the value, as text, is not null, empty or white space.</summary>
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>True when the user's company type is a partner company (UserHelper.isCompanyPartner), i.e. the user can switch company.</summary>
    public class IsCompanyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int companyType && UserHelper.isCompanyPartner(companyType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Returns the opposite of a bool: shown (true) while the flag is false, e.g. busy while not loaded.</summary>
    public class ShowHideColumnConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Shows a vehicle count with the app's unit name, "n {App.CurrentUnitName}"; no number gives "0".</summary>
    public class UnitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ConverterValue.TryGetDouble(value, out var count);
            var unit = App.CurrentUnitName;
            var text = count.ToString("0", CultureInfo.InvariantCulture);
            return string.IsNullOrWhiteSpace(unit) ? text : text + " " + unit;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Door sensor state: true (or non-zero) gives "Mở" (open), otherwise "Đóng" (closed).</summary>
    public class DoorOpenConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.IsTrue(value) ? "Mở" : "Đóng";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Air conditioner state: true (or non-zero) gives "Bật" (on), otherwise "Tắt" (off).</summary>
    public class AirConditionerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.IsTrue(value) ? "Bật" : "Tắt";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Shows a number of stops/parkings as "n lần" (times); no number gives "0 lần".</summary>
    public class CountStopParkingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ConverterValue.TryGetDouble(value, out var count);
            return string.Format(CultureInfo.InvariantCulture, "{0:0} lần", count);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Crane sensor state: true (or non-zero) gives "Bật" (on), otherwise "Tắt" (off).</summary>
    public class CraneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.IsTrue(value) ? "Bật" : "Tắt";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Concrete mixer drum state: true (or non-zero) gives "Quay" (turning), otherwise "Dừng" (stopped).</summary>
    public class ConcreteConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.IsTrue(value) ? "Quay" : "Dừng";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Memory card state: true (or non-zero) gives "Có thẻ" (card in), otherwise "Không có thẻ" (no card).</summary>
    public class MemoryStickConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.IsTrue(value) ? "Có thẻ" : "Không có thẻ";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when the user holds permissions at all: the bell of the title bar shows for them. (The
    /// key of an alert permission is nowhere in the code, so none is checked.)
    /// </summary>
    public class HasPermisstionAlertConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IEnumerable<int> permissions && permissions.Any();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Shows the vehicle-group controls (true) unless the user type is a special user (UserHelper.isSpecialUser); a value that is not a UserType gives true.</summary>
    public class IsSpecialUserConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is UserType userType && UserHelper.isSpecialUser(userType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>True when the vehicle reports an engine speed (its Rpm is not null).</summary>
    public class IsUseRpmConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is VehicleOnlineViewModel vehicle && vehicle.Rpm != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Shows an engine speed as whole "n vòng/phút" (rpm); no number gives "".</summary>
    public class RpmConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (ConverterValue.TryGetDouble(value, out var rpm))
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0} vòng/phút", rpm);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Formats a date and time for lists as "HH:mm dd/MM/yyyy"; no date gives "".</summary>
    public class DateTimeViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.FormatDate(value, parameter, "HH:mm dd/MM/yyyy");
        }

        /// <summary>An entry showing the date gives its text back: the date it reads, else nothing changes.</summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DateTime.TryParseExact(value as string, "HH:mm dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : Binding.DoNothing;
        }
    }

    /// <summary>Formats the time of day with seconds, "HH:mm:ss" (DateTime or TimeSpan); nothing gives "".</summary>
    public class TimeSecondConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TimeSpan time)
            {
                return time.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
            }
            return ConverterValue.FormatDate(value, parameter, "HH:mm:ss");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Turns Unix time in seconds into local "dd/MM/yyyy HH:mm:ss"; no number gives "".</summary>
    public class UnixTimeToDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (ConverterValue.TryGetDouble(value, out var seconds) && seconds > 0)
            {
                var date = DateTimeOffset.FromUnixTimeSeconds((long)seconds).LocalDateTime;
                return date.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Like DateTimeViewConverter ("HH:mm dd/MM/yyyy"), but a missing or DateTime.MinValue date gives "".</summary>
    public class MinDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.FormatDate(value, parameter, "HH:mm dd/MM/yyyy");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Shows a camera channel number as "Kênh n" (channel n); no number gives "".</summary>
    public class CameraChanelNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (ConverterValue.TryGetDouble(value, out var channel))
            {
                return string.Format(CultureInfo.InvariantCulture, "Kênh {0:0}", channel);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A percentage (0-100) as a progress bar's value (0-1).</summary>
    public class ValueProgressBarConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.TryGetDouble(value, out var percent) ? percent / 100d : 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A video row's background: "PrimaryColor" when it is the selected one, otherwise "WhiteColor".</summary>
    public class BackgroundSelectedVideoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.IsTrue(value)
                ? ConverterValue.ToColorResource("PrimaryColor", Color.Accent)
                : ConverterValue.ToColorResource("WhiteColor", Color.White);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The state of an upload to the cloud (CameraUploadStatus) as its text.</summary>
    public class UploadTextStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value is int status ? (CameraUploadStatus)status : value as CameraUploadStatus? ?? CameraUploadStatus.Waiting)
            {
                case CameraUploadStatus.Uploading:
                    return MobileResource.Get("Camera_Label_UploadUploading");
                case CameraUploadStatus.Uploaded:
                    return MobileResource.Get("Camera_Label_UploadUploaded");
                case CameraUploadStatus.Error:
                    return MobileResource.Get("Camera_Label_UploadError");
                default:
                    return MobileResource.Get("Camera_Label_UploadWaiting");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The state of an upload as its colour: done green, failed red, otherwise "PrimaryColor".</summary>
    public class UploadStatusColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value is int status ? (CameraUploadStatus)status : value as CameraUploadStatus? ?? CameraUploadStatus.Waiting)
            {
                case CameraUploadStatus.Uploaded:
                    return Color.Green;
                case CameraUploadStatus.Error:
                    return ConverterValue.ToColorResource("DangerousColor", Color.Red);
                default:
                    return ConverterValue.ToColorResource("PrimaryColor", Color.Accent);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The state of an upload as its icon.</summary>
    public class UploadStatusIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value is int status ? (CameraUploadStatus)status : value as CameraUploadStatus? ?? CameraUploadStatus.Waiting)
            {
                case CameraUploadStatus.Uploaded:
                    return "ic_done.png";
                case CameraUploadStatus.Error:
                    return "ic_error.png";
                default:
                    return "ic_upload.png";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The play/stop button's icon: "ic_pause" while the player plays, "ic_play" otherwise.</summary>
    public class CameraPlayStopIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool playing && playing ? "ic_pause" : "ic_play";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Whether the vehicle (by plate) has a camera package: its plate with "_C" among StaticSettings.ListBACameraPackage.</summary>
    public class HasPermisstionCameraConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var plate = value as string;
            if (string.IsNullOrEmpty(plate))
            {
                return false;
            }
            plate = plate.Contains("_C") ? plate : plate + "_C";
            return BriviRel.Core.StaticSettings.ListBACameraPackage?.Exists(x => x.VehiclePlate == plate) == true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A camera vehicle's signal icon: "ic_signal_off.png" when every channel is disconnected (or it has none), "ic_signal_full.png" otherwise.</summary>
    public class SignalStrengthIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is VehicleListChannelResponse vehicle && vehicle.VehicleChannels != null
                && vehicle.VehicleChannels.Any(x => x.ChannelStatus != CameraChannelStatus.Disconnected)
                ? "ic_signal_full.png" : "ic_signal_off.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A channel chip's background: "PrimaryColor" when picked (Online), "GrayColor2" when disconnected, "WhiteColor" otherwise.</summary>
    public class BackgroundColorCameraChannelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value is CameraChannelStatus status ? status : CameraChannelStatus.Offline)
            {
                case CameraChannelStatus.Online:
                    return ConverterValue.ToColorResource("PrimaryColor", Color.Accent);
                case CameraChannelStatus.Disconnected:
                    return ConverterValue.ToColorResource("GrayColor2", Color.LightGray);
                default:
                    return ConverterValue.ToColorResource("WhiteColor", Color.White);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A channel chip's text colour: "WhiteColor" when picked (Online), "TextSecondaryColor" otherwise.</summary>
    public class TextColorCameraChannelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is CameraChannelStatus status && status == CameraChannelStatus.Online
                ? ConverterValue.ToColorResource("WhiteColor", Color.White)
                : ConverterValue.ToColorResource("TextSecondaryColor", Color.Gray);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Button background for a filter: resource "PrimaryColor" when the bound list/value has data, otherwise "WhiteColor".</summary>
    public class HasDataBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.HasData(value)
                ? ConverterValue.ToColorResource("PrimaryColor", Color.Accent)
                : ConverterValue.ToColorResource("WhiteColor", Color.White);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Icon colour for a filter button: resource "WhiteColor" when the bound list/value has data, otherwise "PrimaryColor".</summary>
    public class HasDataIconColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.HasData(value)
                ? ConverterValue.ToColorResource("WhiteColor", Color.White)
                : ConverterValue.ToColorResource("PrimaryColor", Color.Accent);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Button background for the status filter: resource "PrimaryColor" when a status other than All is chosen, otherwise "WhiteColor".</summary>
    public class SelectedStatusBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is VehicleStatusGroup status && status != VehicleStatusGroup.All
                ? ConverterValue.ToColorResource("PrimaryColor", Color.Accent)
                : ConverterValue.ToColorResource("WhiteColor", Color.White);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Icon colour for the status filter: resource "WhiteColor" when a status other than All is chosen, otherwise "PrimaryColor".</summary>
    public class SelectedStatusIconColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is VehicleStatusGroup status && status != VehicleStatusGroup.All
                ? ConverterValue.ToColorResource("WhiteColor", Color.White)
                : ConverterValue.ToColorResource("PrimaryColor", Color.Accent);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Star colour: gold (#FFC107) when favourite (true), grey (#BDBDBD) otherwise.</summary>
    public class FavoritesColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? Color.FromHex("#FFC107") : Color.FromHex("#BDBDBD");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Star colour for issues: same rule as FavoritesColorConverter (gold when true, grey otherwise).</summary>
    public class FavoritesIssueColorConverter : FavoritesColorConverter
    {
    }

    /// <summary>Star colour for issues (older name): same rule as FavoritesColorConverter (gold when true, grey otherwise).</summary>
    public class FavouriteIssueColor : FavoritesColorConverter
    {
    }

    /// <summary>Notification text colour: grey (#9E9E9E) when already read (true), black otherwise.</summary>
    public class NoticeIsReadBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isRead && isRead ? Color.FromHex("#9E9E9E") : Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Expiry date colour: resource "DangerousColor" (red) when the date is before today, otherwise black; no date gives black.</summary>
    public class RegistrationDateColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (ConverterValue.TryGetDateTime(value, out var date) && date.Date < DateTime.Today)
            {
                return ConverterValue.ToColorResource("DangerousColor", Color.Red);
            }
            return Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

namespace BriviRel.Core
{
    /// <summary>Support issue status colour (IssueStatusType): orange waiting, blue in progress, green done.</summary>
    public class StatusTypeIssueColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value is BriviRel.Entities.IssueStatusType status ? status : 0)
            {
                case BriviRel.Entities.IssueStatusType.WaitingProcess:
                    return Color.FromHex("#F5A623");
                case BriviRel.Entities.IssueStatusType.Processing:
                    return Color.FromHex("#2F80ED");
                case BriviRel.Entities.IssueStatusType.Done:
                    return Color.FromHex("#27AE60");
                default:
                    return Color.Black;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Support issue due-date colour: grey once the issue is done, dark otherwise.</summary>
    public class DueDateIssueColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is BriviRel.Entities.IssueStatusType status && status == BriviRel.Entities.IssueStatusType.Done ? Color.FromHex("#9E9E9E") : Color.FromHex("#484848");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Support issue status dot of the issue list (Status text): blue (#67DBFF) once the issue has a status, grey (#D2D2D2) while it has none.</summary>
    public class StatusIssueColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string) ? Color.FromHex("#D2D2D2") : Color.FromHex("#67DBFF");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
