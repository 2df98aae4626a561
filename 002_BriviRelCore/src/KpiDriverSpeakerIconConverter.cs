/*
 * Turns a bound boolean into a color: false picks the application's WhiteColor resource, true a
 * fixed hex color.
 */
using System;
using BriviRel.Entities.Enums;
using Xamarin.Forms;
using System.Globalization;

namespace BriviRel.Core
{
    public class KpiDriverSpeakerIconConverter : IValueConverter
    {
        #region METHODS
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // The lookup expects WhiteColor to exist in the application resources and to hold a
            // Color.
            return !(bool)value ? (Color)Application.Current.Resources["WhiteColor"] : Color.FromHex("#005F95");
                
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
    #endregion
}
