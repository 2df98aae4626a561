// Stand-in for Syncfusion.Data.Portable (not served by any registry here): its list helper that
// turns a sequence into the ObservableCollection a bound list shows.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syncfusion.Data.Extensions
{
    public static class EnumerableExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return source == null ? new ObservableCollection<T>() : new ObservableCollection<T>(source);
        }
    }
}
