/*
 * Maps a rank string bound in Xamarin.Forms to a background color by comparing it with the
 * descriptions of two KpiRank members, falling back to a third color for anything else.
 */
using System;
using BriviRel.Entities.Enums;
using BriviRel.Utilities.Extensions;
using Xamarin.Forms;
using System.Globalization;

namespace BriviRel.Core
{
    public class KpiDriverRankColorConverter : IValueConverter
    {
        #region METHODS
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value casts to null and matches neither description, so it gets the fallback
            // color.
            if((string)value == KpiRank.Yellow.ToDescription())
            {
                return Color.FromHex("#FDD58C");
            }
            else if ((string)value == KpiRank.Red.ToDescription())
            {
                return Color.FromHex("#F99B92");
            }
            else
            {
                return Color.FromHex("#F3FBFF");
            }
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
    #endregion
}
