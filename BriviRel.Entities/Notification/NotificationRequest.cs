using System;

namespace BriviRel.Entities
{
    /// <summary>A page of the user's notices, newest first.</summary>
    public class NotificationRequest
    {
        public Guid UserId { get; set; }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }
    }

    /// <summary>A change to one of the user's notices (read or deleted); no notice id: all of them.</summary>
    public class NotificationUpdateRequest
    {
        public Guid UserId { get; set; }

        public int? NotificationId { get; set; }
    }
}
