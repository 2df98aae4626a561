/*
 * Holds two selection flags, drowsing and normal, which the constructor turns on so new instances
 * select both.
 */
namespace BriviRel.Core.Models
{
    public class ListBehavior
    {
        public ListBehavior()
        {
            DrowsingSelected = true;
            NormalSelected = true;
        }
        
        public bool DrowsingSelected { get; set; }
        public bool NormalSelected { get; set; }
        
    }
}
