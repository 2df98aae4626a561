namespace BriviRel.Core.Views
{
    public partial class ActivitySummariesReportPage
    {
        // The fields of the compiled-XAML template loaders whose methods the other pieces hold:
        // the elements above the template (searched for resources and names) and the page.

        private sealed partial class JoinDateCellTemplate
        {
            internal object[] parentValues;
            internal ActivitySummariesReportPage root;
        }

        private sealed partial class NameTypeCellTemplate
        {
            internal object[] parentValues;
            internal ActivitySummariesReportPage root;
        }

        private sealed partial class KmOfMechanicalSummaryTemplate
        {
            internal object[] parentValues;
            internal ActivitySummariesReportPage root;
        }

        private sealed partial class StopCountCellTemplate
        {
            internal object[] parentValues;
            internal ActivitySummariesReportPage root;
        }

        private sealed partial class AirConditioningSummaryTemplate
        {
            internal object[] parentValues;
            internal ActivitySummariesReportPage root;
        }
    }
}
