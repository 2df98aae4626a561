/*
 * Keeps one SignalR connection to the vehicle-online hub and forwards each ReceiveSendCar message
 * to the event of the same name. JoinCompany builds and starts the connection on first use, then
 * leaves the previously joined company before joining the new one. Disconnect drops the connection
 * and the joined id, so the next JoinCompany starts over with a new connection.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Utilities.Constant;
using Microsoft.AspNetCore.SignalR.Client;

namespace BriviRel.Service
{
    /// <summary>The vehicle-online hub through SignalR, at ServerConfig.VehicleOnlineHub.</summary>
    public class VehicleOnlineHubService : IVehicleOnlineHubService
    {
        private HubConnection connection;
        /// <summary>
        /// Zero means no company is joined; JoinCompany sets it only after the hub accepted the
        /// join.
        /// </summary>
        private int joinedCompanyId;

        public event Action<VehicleOnline> ReceiveSendCar;

        public async Task JoinCompany(int companyId)
        {
            try
            {
                if (connection == null)
                {
                    connection = new HubConnectionBuilder().WithUrl(ServerConfig.VehicleOnlineHub).WithAutomaticReconnect().Build();
                    // The handler is registered before StartAsync, so no message sent right after
                    // connecting is missed. With no subscribers a message is dropped.
                    connection.On<VehicleOnline>("ReceiveSendCar", vehicle => ReceiveSendCar?.Invoke(vehicle));
                    await connection.StartAsync();
                }
                // Joining the same company again skips LeaveCompany but still invokes JoinCompany.
                if (joinedCompanyId > 0 && joinedCompanyId != companyId)
                {
                    await connection.InvokeAsync("LeaveCompany", joinedCompanyId);
                }
                await connection.InvokeAsync("JoinCompany", companyId);
                joinedCompanyId = companyId;
            }
            catch (Exception ex)
            {
                // No hub: the vehicles stay as loaded, as when the phone is offline.
                Debug.WriteLine($"Vehicle-online hub: {ex.Message}");
            }
        }

        public async Task Disconnect()
        {
            if (connection != null)
            {
                var closing = connection;
                // The fields are cleared before the await, so a JoinCompany made during disposal
                // builds a new connection instead of reusing the one being closed.
                connection = null;
                joinedCompanyId = 0;
                await closing.DisposeAsync();
            }
        }
    }
}
