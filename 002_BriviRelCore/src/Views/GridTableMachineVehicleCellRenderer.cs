/*
 * Supplies summary support for an SfDataGrid of machine vehicle rows. It has a summary cell
 * renderer with a smaller label font, and an aggregate whose delegate totals each row's
 * NumberMinutesTurn duration. TotalNumberMinutesTurn stays empty until that delegate has run.
 */
using BriviRel.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriviRel.Entities;
using Syncfusion.Data;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.Renderers;
using Xamarin.Forms;
namespace BriviRel.Core.Views
{
    public class GridTableMachineVehicleCellRenderer : GridTableSummaryCellRenderer
    {
        public GridTableMachineVehicleCellRenderer()
        {
        }

        public override void OnInitializeDisplayView(DataColumnBase dataColumn, SfLabel view)
        {
            // The base setup runs first, so the 10-point size set below is not overwritten by it.
            base.OnInitializeDisplayView(dataColumn, view);
            if (view == null)
                return;
            view.FontSize = 10.0;
        }
    }
    public class CustomMachineVehicleAggregate : ISummaryAggregate
    {
        public string TotalNumberMinutesTurn { get; set; } = string.Empty;

        public CustomMachineVehicleAggregate()
        {
        }

        public Action<IEnumerable, string, PropertyDescriptor> CalculateAggregateFunc()
        {
            return (items, property, pd) =>
            {
                var list = items as IEnumerable<MachineVehicleResponse>;
                // Each value is parsed as a TimeSpan and the ticks are summed before formatting.
                // For example, "01:30" and "02:45" give 4 hours 15 minutes.
                TotalNumberMinutesTurn =
                    DateTimeHelper.FormatTimeSpan24h(new TimeSpan(list.Sum(x => TimeSpan.Parse(x.NumberMinutesTurn).Ticks)));
            };
        }
    }
}
