using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>Published when the user opens a push message that names a notice.</summary>
    public class FireBaseNotificationOpenedEvent : PubSubEvent<bool> { }
}
