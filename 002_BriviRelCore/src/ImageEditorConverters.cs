using System;
using System.Globalization;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;

namespace BriviRel.Converter
{
    /// <summary>Hands the image editor's ImageSaved arguments to the command.</summary>
    public class ItemImageSavedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as ImageSavedEventArgs;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Hands the image editor's ImageSaving arguments (the edited image's stream) to the command.</summary>
    public class ItemImageSavingEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as ImageSavingEventArgs;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
