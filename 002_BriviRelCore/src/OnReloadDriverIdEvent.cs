using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>StaticSettings.DriverId has been found (by the KPI overview): the KPI screens reload its scores.</summary>
    public class OnReloadDriverIdEvent : PubSubEvent<bool> { }
}
