using Syncfusion.SfDataGrid.XForms;

namespace BriviRel.Core
{
    /// <summary>The app-wide settings the pages read: the theme chosen, if any (none: the controls keep their own look).</summary>
    public static class GlobalSettings
    {
        public static AppTheme MainTheme { get; set; }
    }

    /// <summary>A theme: the style its report grids take.</summary>
    public class AppTheme
    {
        public DataGridStyle DataGridStyle { get; set; }
    }
}
