using System.Collections.Generic;
using BriviRel.Entities;

namespace BriviRel.Core.Models
{
    /// <summary>A page of a menu carousel: the items shown side by side.</summary>
    public class FeaturesGroup
    {
        public List<HomeMenuItemViewModel> FeaturesItem { get; set; }
    }
}
