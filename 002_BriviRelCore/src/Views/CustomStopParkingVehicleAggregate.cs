/*
 * Sums the stop-parking durations of the rows a Syncfusion grid summary hands to the aggregate. It
 * publishes the total as a string in TotalStopParkingTime, produced by
 * MinusTimeSpanHelper.MinusTimeSpan. Rows with a null StopParkingTime are skipped.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BriviRel.Entities;
using Syncfusion.Data;

#endregion

namespace BriviRel.Core.Views
{
    // Summary Total StopParkingTime
    public class CustomStopParkingVehicleAggregate : ISummaryAggregate
    {
        #region Constructor

        public CustomStopParkingVehicleAggregate()
        {
        }

        #endregion

        #region Public Properties

        public string TotalStopParkingTime { get; set; } = string.Empty;

        #endregion

        #region Implicit Implementation

        public Action<IEnumerable, string, PropertyDescriptor> CalculateAggregateFunc()
        {
            return (items, property, pd) =>
            {
                var listItems = items as IEnumerable<StopParkingVehicleModel>;
                var totalTime = TimeSpan.Zero;
                foreach (var item in listItems)
                {
                    if (item.StopParkingTime != null)
                    {
                        // TimeSpan.Parse throws FormatException for text it cannot read; for
                        // example "01:30:00" plus "00:45:00" gives 02:15:00.
                        totalTime = totalTime + TimeSpan.Parse(item.StopParkingTime);
                    }
                }

                // Each run of the aggregate replaces the previous total instead of adding to it.
                TotalStopParkingTime = MinusTimeSpanHelper.MinusTimeSpan(totalTime);
            };
        }

        #endregion

    }
}
