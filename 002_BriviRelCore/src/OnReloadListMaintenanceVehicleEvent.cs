using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>A maintenance visit or item was saved or deleted: the maintenance lists load again.</summary>
    public class OnReloadListMaintenanceVehicleEvent : PubSubEvent { }
}
