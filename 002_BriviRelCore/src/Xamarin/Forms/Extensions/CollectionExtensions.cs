using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Extensions
{
    /// <summary>Lists made bindable.</summary>
    public static class CollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return source == null ? new ObservableCollection<T>() : new ObservableCollection<T>(source);
        }

        /// <summary>Adds the items at the end, one by one (each add is announced).</summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
