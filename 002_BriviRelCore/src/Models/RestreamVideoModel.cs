/*
 * One recorded video entry for a channel: its name, image URL, start and end times, a TimeSpan and
 * a link. It has no change notification.
 */
using System;

namespace BriviRel.Core.Models
{
    public class RestreamVideoModel
    {
        public string VideoName { get; set; }
        public DateTime VideoStartTime { get; set; }
        public string ImageUrl { get; set; }
        public TimeSpan VideoTime { get; set; }
        public DateTime VideoEndTime { get; set; }
        public int Channel { get; set; }
        public string Link { get; set; }
    }
}
