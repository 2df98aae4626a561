namespace BriviRel.Core.Views
{
    public partial class StopParkingVehicleReportPage
    {
        // The fields of the compiled-XAML template loaders whose methods the other pieces hold:
        // the elements above the template (searched for resources and names) and the page.

        private sealed partial class StartTimeCellTemplate
        {
            internal object[] parentValues;
            internal StopParkingVehicleReportPage root;
        }

        private sealed partial class SummaryMinutesTemplate
        {
            internal object[] parentValues;
            internal StopParkingVehicleReportPage root;
        }

        private sealed partial class AirConditioningSummaryTemplate
        {
            internal object[] parentValues;
            internal StopParkingVehicleReportPage root;
        }
    }
}
