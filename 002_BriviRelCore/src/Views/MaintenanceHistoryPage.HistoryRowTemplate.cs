namespace BriviRel.Core.Views
{
    public partial class MaintenanceHistoryPage
    {
        private sealed partial class HistoryRowTemplate
        {
            /// <summary>The views above the row, whose resources the row's converters come from (then the app's).</summary>
            internal object[] parentValues;
        }
    }
}
