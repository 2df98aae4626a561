using System;
using System.Globalization;
using Xamarin.Forms;

namespace BriviRel.Core.Styles
{
    /// <summary>
    /// The two converters the sign-in pages name (TextChangedEventArgsConverter, UpperCaseConverter),
    /// under those keys until Styles/Converters.xaml comes into the build with the types it reads;
    /// then App merges that dictionary after this one and its entries are the ones found.
    /// </summary>
    public class SignInConverters : ResourceDictionary
    {
        public SignInConverters()
        {
            Add("TextChangedEventArgsConverter", new EventArgsPassConverter());
            Add("UpperCaseConverter", new UpperTextConverter());
        }

        private class EventArgsPassConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value as TextChangedEventArgs;

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }

        private class UpperTextConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString().ToUpper(culture ?? CultureInfo.CurrentCulture) ?? string.Empty;

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
        }
    }
}
