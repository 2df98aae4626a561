using System.Collections.Generic;
using Prism.Events;

namespace BriviRel.Core.Events
{
    /// <summary>The hide flags of these vehicles (their ids) changed; the lists and the map show them again or leave them out.</summary>
    public class HideVehicleEvent : PubSubEvent<List<long>> { }
}
