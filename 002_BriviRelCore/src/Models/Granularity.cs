/*
 * Plain pairing of a granularity ID with its display name.
 */
namespace BriviRel.Core.Models
{
	public class Granularity
	{
        public int GranularityID { get; set; }
        public string GranularityName { get; set; }
    }
}
