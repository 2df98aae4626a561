// Stand-in for Syncfusion.Data.Portable (not served by any registry here): the collection helpers
// of Syncfusion.Data.Extensions that the app's view models call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syncfusion.Data.Extensions
{
    public static class FunctionalExtensions
    {
        /// <summary>A new observable collection holding the items in order.</summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }

        /// <summary>Runs the action on each item in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
