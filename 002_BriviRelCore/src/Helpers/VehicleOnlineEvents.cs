using BriviRel.Entities;
using Prism.Events;

namespace BriviRel.Core.Helpers
{
    /// <summary>Published with a vehicle's change as the vehicle-online hub sends it.</summary>
    public class ReceiveSendCarEvent : PubSubEvent<VehicleOnline> { }

    /// <summary>
    /// Published once the vehicles online are loaded again (after sign-in): true when
    /// StaticSettings.ListVehicleOnline holds them, false when the views must load them themselves.
    /// </summary>
    public class OnReloadVehicleOnline : PubSubEvent<bool> { }
}
