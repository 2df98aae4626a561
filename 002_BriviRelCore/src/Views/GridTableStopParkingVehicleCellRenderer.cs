/*
 * Renders grid table summary cells through the base Syncfusion renderer, then shrinks their label
 * text to font size 10.
 */
#region

using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.Renderers;
using Xamarin.Forms;

#endregion

namespace BriviRel.Core.Views
{
    public class GridTableStopParkingVehicleCellRenderer : GridTableSummaryCellRenderer
    {
        #region Constructor

        public GridTableStopParkingVehicleCellRenderer()
        {
        }

        #endregion

        #region Methods Overriding

        public override void OnInitializeDisplayView(DataColumnBase dataColumn, SfLabel view)
        {
            base.OnInitializeDisplayView(dataColumn, view);
            // The base setup runs first, so the font size set here overrides any size it assigned.
            if (view == null) return;
            view.FontSize = 10;
        }

        #endregion
    }
}
