/*
 * Switches the app's theme by rebuilding the current application's merged resource dictionaries in
 * a fixed order. Converters and fonts go in first. Next comes the theme dictionary, resolved from
 * the Prism container under the theme's enum name. A new Styles dictionary is added last. For a
 * handled theme the choice is written to Settings.CurrentTheme and true is returned; any other
 * value returns false.
 */
using BriviRel.Core.Resources;
using BriviRel.Core.Styles;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;

namespace BriviRel.Core.Themes
{
    public class ThemeServices : IThemeServices
    {
        public bool ChangeTheme(Theme themes)
        {
            // Clearing first drops the previous theme's dictionaries, so an unhandled theme leaves
            // only converters and fonts merged.
            Application.Current.Resources.MergedDictionaries.Clear();
            Application.Current.Resources.MergedDictionaries.Add(new Styles.Converters());
            Application.Current.Resources.MergedDictionaries.Add(new Styles.Fonts());
            switch (themes)
            {
                case Theme.Dark:
                    // Resolution is by name, so each theme dictionary must be registered in the
                    // container under "Dark", "Light" or "Custom" for these lookups to succeed.
                    var dark = PrismApplicationBase.Current.Container.Resolve<ResourceDictionary>(Theme.Dark.ToString());
                    Application.Current.Resources.MergedDictionaries.Add(dark);
                    Application.Current.Resources.MergedDictionaries.Add(new Styles.Styles());
                    Settings.CurrentTheme = Theme.Dark;
                    return true;
                case Theme.Light:
                    var light = PrismApplicationBase.Current.Container.Resolve<ResourceDictionary>(Theme.Light.ToString());
                    Application.Current.Resources.MergedDictionaries.Add(light);
                    Application.Current.Resources.MergedDictionaries.Add(new Styles.Styles());
                    Settings.CurrentTheme = Theme.Light;
                    return true;
                case Theme.Custom:
                    var custom = PrismApplicationBase.Current.Container.Resolve<ResourceDictionary>(Theme.Custom.ToString());
                    Application.Current.Resources.MergedDictionaries.Add(custom);
                    Application.Current.Resources.MergedDictionaries.Add(new Styles.Styles());
                    Settings.CurrentTheme = Theme.Custom;
                    return true;
                default:
                    return false;
            }
        }
    }
}
