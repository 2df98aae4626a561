using System;
using System.Globalization;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Xamarin.Forms;

namespace BriviRel.Core
{
    /// <summary>
    /// Shows a maintenance norm's block when the company counts by it (CompanyConfigurationHelper.TypeNormMaintain):
    /// parameter "1" the km, "2" the engine hours; a company counting by neither shows both.
    /// </summary>
    public class TypeNormConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = CompanyConfigurationHelper.TypeNormMaintain;
            return (type != 1 && type != 2) || parameter?.ToString() == type.ToString(CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The colour of a maintenance status: overdue red, due soon orange, not due grey (the overview chart's colours).</summary>
    public class BackgroundColorStatusTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value is MaintenanceStatusTypes status ? status : 0)
            {
                case MaintenanceStatusTypes.Overdue:
                    return Color.FromHex("#E63C2B");
                case MaintenanceStatusTypes.AlmostMaturity:
                    return Color.FromHex("#E38901");
                case MaintenanceStatusTypes.NotDueYet:
                    return Color.FromHex("#A9B3C3");
                default:
                    return Color.Transparent;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The badge of a count of items in one status: its status colour when there are any, light grey when none.</summary>
    public abstract class HasDataBackgroundColorCountConverter : IValueConverter
    {
        protected abstract string Hex { get; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int count && count > 0 ? Color.FromHex(Hex) : Color.FromHex("#DDE1E8");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class HasDataBackgroundColorOverDueConverter : HasDataBackgroundColorCountConverter
    {
        protected override string Hex => "#E63C2B";
    }

    public class HasDataBackgroundColorDueSoonConverter : HasDataBackgroundColorCountConverter
    {
        protected override string Hex => "#E38901";
    }

    public class HasDataBackgroundColorUnDueConverter : HasDataBackgroundColorCountConverter
    {
        protected override string Hex => "#A9B3C3";
    }
}
