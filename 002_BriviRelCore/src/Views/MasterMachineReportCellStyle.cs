using Syncfusion.SfDataGrid.XForms;

namespace BriviRel.Core.Views
{
    /// <summary>The cell style of the engine report's grid: the default grid's borders.</summary>
    public class MasterMachineReportCellStyle : DefaultStyle
    {
    }
}
