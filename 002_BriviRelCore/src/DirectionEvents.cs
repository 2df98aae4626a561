using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>Shows (true) or hides the route's info panel of the directions' point search.</summary>
    public class ShowHideDirectionInfoForPointViewEvent : PubSubEvent<bool> { }

    /// <summary>Shows (true) or hides the route's info panel of the directions' vehicle route.</summary>
    public class ShowHideDirectionInfoForRouteViewEvent : PubSubEvent<bool> { }
}
