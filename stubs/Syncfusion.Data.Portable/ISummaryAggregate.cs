// Stand-in for Syncfusion.Data.Portable (not served by any registry here): the custom summary
// aggregate contract that the app's Custom*Aggregate classes implement.
using System;
using System.Collections;
using System.ComponentModel;

namespace Syncfusion.Data
{
    /// <summary>
    /// A custom summary: the returned action gets the rows, the summary's property name and that
    /// property's descriptor, and stores its result on the aggregate object.
    /// </summary>
    public interface ISummaryAggregate
    {
        Action<IEnumerable, string, PropertyDescriptor> CalculateAggregateFunc();
    }
}
