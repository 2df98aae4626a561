using BriviRel.Entities;
using Prism.Events;

namespace BriviRel.Core.Helpers
{
    /// <summary>Published with a vehicle's change as the vehicle-online hub sends it.</summary>
    public class ReceiveSendCarEvent : PubSubEvent<VehicleOnline> { }

    /// <summary>
    /// Published once the vehicles online are loaded again: false (as after sign-in) makes the views
    /// build again from StaticSettings.ListVehicleOnline; true refreshes what they show, even with no vehicles.
    /// </summary>
    public class OnReloadVehicleOnline : PubSubEvent<bool> { }
}
