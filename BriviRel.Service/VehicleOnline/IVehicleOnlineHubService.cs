using System;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The realtime connection to the vehicle-online hub: the changes of a company's vehicles as the server gets them.</summary>
    public interface IVehicleOnlineHubService
    {
        /// <summary>Raised for each change of a vehicle of the company joined.</summary>
        event Action<VehicleOnline> ReceiveSendCar;

        /// <summary>Connects, if not yet connected, and follows the company's vehicles in place of any other's.</summary>
        Task JoinCompany(int companyId);

        /// <summary>Stops following the company's vehicles and closes the connection.</summary>
        Task Disconnect();
    }
}
