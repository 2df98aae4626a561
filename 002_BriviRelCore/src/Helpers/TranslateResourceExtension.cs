using System;
using System.Globalization;
using BriviRel.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Helpers
{
    /// <summary>
    /// XAML markup extension that returns the text of a string-table key:
    /// {i18n:TranslateResource KEY} or {i18n:TranslateResource Text=KEY}. The text is read once,
    /// when the value is provided; it needs no service provider, so code can call
    /// ProvideValue(null) to get the string.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateResourceExtension : IMarkupExtension<string>
    {
        /// <summary>
        /// The key in the string table.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Optional converter applied to the text, for example an upper-case converter.
        /// </summary>
        public IValueConverter Converter { get; set; }

        /// <summary>
        /// Parameter passed to <see cref="Converter"/>.
        /// </summary>
        public object ConverterParameter { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(Text))
            {
                return string.Empty;
            }

            var value = MobileResource.Get(Text);
            if (Converter != null)
            {
                value = Converter.Convert(value, typeof(string), ConverterParameter, CultureInfo.CurrentUICulture)?.ToString();
            }

            return value;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    /// <summary>
    /// The same lookup for the shorter XAML form {i18n:Translate KEY}.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : TranslateResourceExtension
    {
    }
}
