// Stand-in for Syncfusion.SfListView.XForms (not served by any registry here): arguments of the
// SfListView events that the app handles.
using System;

namespace Syncfusion.ListView.XForms
{
    /// <summary>Raised with the tapped item; also the TapCommand's parameter.</summary>
    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        public object ItemData { get; }
    }

    public class ListViewLoadedEventArgs : EventArgs
    {
    }
}
