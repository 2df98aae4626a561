/*
 * Plain name-and-number pair for a channel, with no change notification.
 */
using BriviRel.Entities;

namespace BriviRel.Core.Models
{
    public class ChannelModel
    {
        public string Name { get; set; }
        public int Value { get; set; }
    }
}
