/*
 * Shrinks the text of SfDataGrid table summary cells and provides a summary aggregate that adds up
 * the TotalTimes durations of SignalLossResponse rows into a formatted string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BriviRel.Core.Converters;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using BriviRel.Utilities;
using Syncfusion.Data;
using Syncfusion.DataSource;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.Renderers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public class GridTableSignalLossCellRenderer : GridTableSummaryCellRenderer
    {
        public GridTableSignalLossCellRenderer()
        {
        }

        public override void OnInitializeDisplayView(DataColumnBase dataColumn, SfLabel view)
        {
            base.OnInitializeDisplayView(dataColumn, view);

            if (view is null)
            {
                return;
            }

            // Set after the base initialization runs, so this size is the one that remains on the
            // label.
            view.FontSize = 10;
        }
    }

    public class CustomSignalLossAggregate : ISummaryAggregate
    {
        /// <summary>
        /// Starts empty and keeps the last computed total.
        /// </summary>
        public string TotalTimes { get; set; } = string.Empty;

        public CustomSignalLossAggregate()
        {
        }

        public Action<IEnumerable, string, System.ComponentModel.PropertyDescriptor> CalculateAggregateFunc()
        {
            return (items, property, pd) =>
            {
                var list = items as IEnumerable<SignalLossResponse>;

                // For an empty set TotalTimes is left unchanged, so an earlier total persists.
                if (list.ToList().Count > 0)
                {
                    // Ticks are summed before formatting, so 1h30m plus 45m gives 2h15m.
                    TotalTimes = DateTimeHelper.FormatTimeSpan24h(new TimeSpan(list.Sum(x => x.TotalTimes.Ticks)));
                }
            };
        }
    }
}
