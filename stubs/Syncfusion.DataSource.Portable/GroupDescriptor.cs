// Stand-in for Syncfusion.DataSource.Portable (not served by any registry here): names the item
// property whose value forms the groups of a DataSource.
namespace Syncfusion.DataSource
{
    public class GroupDescriptor
    {
        public string PropertyName { get; set; }
    }
}
