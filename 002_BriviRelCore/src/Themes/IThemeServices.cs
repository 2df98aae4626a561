namespace BriviRel.Core.Themes
{
    /// <summary>Switches the app's resources to a theme's dictionary (ThemeServices).</summary>
    public interface IThemeServices
    {
        /// <summary>True when the theme is one the app has; it is then kept in Settings.CurrentTheme.</summary>
        bool ChangeTheme(Theme themes);
    }

    /// <summary>The themes; each name is the container's name of its dictionary.</summary>
    public enum Theme
    {
        Light,
        Dark,
        Custom
    }
}
