/*
 * Declares a Prism pub-sub event, obtained through the event aggregator, whose subscribers receive
 * a bool.
 */
using BriviRel.Entities;
using Prism.Events;

namespace BriviRel.Core
{
    public class OneSignalOpendEvent : PubSubEvent<bool> { }
}
