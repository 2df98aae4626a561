using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>A help topic: its title and icon in the list, and the tutorial images it shows.</summary>
    public class HelperResponse
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public string Icon { get; set; }

        /// <summary>The tutorial's pages, as image paths on the server.</summary>
        public List<string> Images { get; set; } = new List<string>();
    }
}
