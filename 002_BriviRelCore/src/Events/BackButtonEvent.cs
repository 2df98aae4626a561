using Prism.Events;

namespace BriviRel.Core.Events
{
    /// <summary>The phone's back button was pressed on a page that handles it itself (the map closes its panels).</summary>
    public class BackButtonEvent : PubSubEvent<bool> { }
}
