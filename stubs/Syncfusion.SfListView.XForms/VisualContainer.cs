// Stand-in for Syncfusion.SfListView.XForms (not served by any registry here): what
// SfListView.GetVisualContainer returns; the app reads TotalExtent from it by reflection.
namespace Syncfusion.ListView.XForms
{
    public class VisualContainer
    {
        private readonly SfListView listView;

        internal VisualContainer(SfListView listView)
        {
            this.listView = listView;
        }

        /// <summary>The length of all rows along the scroll direction, spacing included.</summary>
        public double TotalExtent
        {
            get { return listView.MeasureTotalExtent(); }
        }
    }
}
