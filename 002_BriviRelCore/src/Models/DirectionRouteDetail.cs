/*
 * Holds a route's start and end as two plain strings.
 */
namespace BriviRel.Core.Models
{
    public class DirectionRouteDetail
    {
        public string Start { get; set; }
        public string End { get; set; }
    }
}
