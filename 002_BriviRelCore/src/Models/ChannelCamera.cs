/*
 * Bindable state for one camera channel; Status and IsShow notify bindings when set, while the
 * number and name do not.
 */
using BriviRel.Entities;

namespace BriviRel.Core.Models
{
    public class ChannelCamera: BaseModel
    {
        public int Channel { get; set; }
        public string Name { get; set; }
        private ChannelCameraStatus status;

        public ChannelCameraStatus Status { get => status; set => SetProperty(ref status, value); }
        private bool isShow;

        public bool IsShow { get => isShow; set => SetProperty(ref isShow, value); }
    }
}
