using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FontAwesome
{
    /// <summary>
    /// XAML markup extension {fontawesome:FontAwesome NAME}: the glyph of the icon that
    /// FontAwesomeIcons names NAME, or empty text for an unknown name.
    /// </summary>
    [ContentProperty(nameof(Icon))]
    public class FontAwesomeExtension : IMarkupExtension<string>
    {
        public string Icon { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            var field = string.IsNullOrEmpty(Icon) ? null : typeof(FontAwesomeIcons).GetField(Icon, BindingFlags.Public | BindingFlags.Static);
            return field?.GetValue(null) as string ?? string.Empty;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
