/*
 * Three one-way Xamarin.Forms value converters turn a VehicleImage, or a bare int result, into
 * display values: a comma-separated list of entry types, a resource color and a status label. The
 * two status converters share one rule: a result of exactly 1 counts as success, and every other
 * value, including null or unmatched input types, takes the failure branch. ConvertBack returns
 * null in all three, so these bindings only push values toward the view.
 */
using System;
using System.Globalization;
using System.Linq;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Utilities.Extensions;
using Xamarin.Forms;

namespace BriviRel.Core
{
    public class AICamBehaviorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or empty Data yields an empty string, so nothing is shown. Example: two entries
            // whose types describe as A and B give "A, B".
            if (value is VehicleImage data && data.Data != null && data.Data.Any())
            {
                return string.Join(", ", data.Data.Select(s => s.Type.ToDescription()));
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    public class AICamVerifyStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is VehicleImage data)
            {
                // Taking either a VehicleImage or an int lets a binding pass the whole image or
                // just its FdResult value.
                if (data.FdResult == 1)
                {
                    return Application.Current.Resources["GreenColor"];
                }
                return Application.Current.Resources["DangerousColor"];
            }else if(value is int intValue)
            {
                if(intValue == 1)
                {
                    return Application.Current.Resources["GreenColor"];
                }
                return Application.Current.Resources["DangerousColor"];
            }
            // Null and any other input type get the failure color.
            return Application.Current.Resources["DangerousColor"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    public class AICamVerifyStatusNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is VehicleImage data)
            {
                // Branches match the color converter case by case, so the label text and its color
                // always agree for the same input.
                if (data.FdResult == 1)
                {
                    return "Xác thực thành công";
                }
                return "Xác thực không thành công";
            }
            else if (value is int intValue)
            {
                if (intValue == 1)
                {
                    return "Xác thực thành công";
                }
                return "Xác thực không thành công";
            }
            return "Xác thực không thành công";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
