using Prism.Events;

namespace BriviRel.Core.Helpers
{
    /// <summary>A message of the camera server to the user watching a stream (the player pages show it).</summary>
    public class UserMessageCameraEvent : PubSubEvent<string> { }
}
