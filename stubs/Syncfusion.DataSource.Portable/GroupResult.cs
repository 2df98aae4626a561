// Stand-in for Syncfusion.DataSource.Portable (not served by any registry here): one group in a
// DataSource's DisplayItems; it is the binding context of a list's group header.
using System.Collections.Generic;
using System.ComponentModel;

namespace Syncfusion.DataSource
{
    public class GroupResult : INotifyPropertyChanged
    {
        private bool isExpanded = true;

        public GroupResult(object key, int level, IList<object> items)
        {
            Key = key;
            Level = level;
            Items = items;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object Key { get; }

        /// <summary>1 for a top-level group, 2 for its sub-groups, and so on.</summary>
        public int Level { get; }

        public IList<object> Items { get; }

        public int Count
        {
            get { return Items.Count; }
        }

        public bool IsExpand
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                {
                    return;
                }
                isExpanded = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExpand)));
            }
        }
    }
}
