// Stand-in for Syncfusion.DataSource.Portable (not served by any registry here): a data source
// that groups the items of its Source by the GroupDescriptors' property names and exposes the
// result as a flat DisplayItems list (each group's GroupResult followed by that group's items).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Syncfusion.DataSource
{
    public class DataSource : INotifyPropertyChanged
    {
        private IEnumerable source;
        private IList<object> displayItems = new List<object>();

        public DataSource()
        {
            GroupDescriptors = new ObservableCollection<GroupDescriptor>();
            GroupDescriptors.CollectionChanged += (sender, e) => Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; }

        /// <summary>
        /// The items to group; a source that raises CollectionChanged is followed.
        /// </summary>
        public IEnumerable Source
        {
            get { return source; }
            set
            {
                if (source is INotifyCollectionChanged oldSource)
                {
                    oldSource.CollectionChanged -= OnSourceCollectionChanged;
                }
                source = value;
                if (source is INotifyCollectionChanged newSource)
                {
                    newSource.CollectionChanged += OnSourceCollectionChanged;
                }
                OnPropertyChanged(nameof(Source));
                Refresh();
            }
        }

        /// <summary>
        /// Without group descriptors: the source items in order. With them: for each group (sorted
        /// by key, one level per descriptor) its GroupResult, then its items or sub-groups.
        /// </summary>
        public IList<object> DisplayItems
        {
            get { return displayItems; }
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        private void Refresh()
        {
            var items = source == null ? new List<object>() : source.Cast<object>().ToList();
            var result = new List<object>();
            if (GroupDescriptors.Count == 0)
            {
                result.AddRange(items);
            }
            else
            {
                AddGroups(result, items, 0);
            }
            displayItems = result;
            OnPropertyChanged(nameof(DisplayItems));
        }

        private void AddGroups(List<object> result, List<object> items, int level)
        {
            if (level >= GroupDescriptors.Count)
            {
                result.AddRange(items);
                return;
            }
            var propertyName = GroupDescriptors[level].PropertyName;
            var groups = items
                .GroupBy(item => GetValue(item, propertyName))
                .OrderBy(group => group.Key, KeyComparer.Instance);
            foreach (var group in groups)
            {
                var members = group.ToList();
                result.Add(new GroupResult(group.Key, level + 1, members));
                AddGroups(result, members, level + 1);
            }
        }

        private static object GetValue(object item, string propertyPath)
        {
            if (item == null || string.IsNullOrEmpty(propertyPath))
            {
                return null;
            }
            var value = item;
            foreach (var name in propertyPath.Split('.'))
            {
                if (value == null)
                {
                    return null;
                }
                var property = value.GetType().GetRuntimeProperty(name);
                if (property == null)
                {
                    return null;
                }
                value = property.GetValue(value);
            }
            return value;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private class KeyComparer : IComparer<object>
        {
            public static readonly KeyComparer Instance = new KeyComparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                {
                    return x == null ? (y == null ? 0 : -1) : 1;
                }
                if (x is string a && y is string b)
                {
                    return string.Compare(a, b, StringComparison.CurrentCulture);
                }
                if (x is IComparable comparable && x.GetType() == y.GetType())
                {
                    return comparable.CompareTo(y);
                }
                return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            }
        }
    }
}
