/*
 * Declares the transport-order calls a page needs: the order list, the lookups used to fill a new
 * or edited order (ticket types, routes, employees, vehicles), the order's create, update and
 * delete, and the steps of a trip, from leaving the station through the passenger count to the
 * return, plus replacement and history.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity.TransportOrder;

namespace BriviRel.Service
{
    /// <summary>The transport orders (ticket codes) and their steps; null (false) when the server gave no answer.</summary>
    public interface ITransportOrderService
    {
        /// <summary>The company's orders not yet back at their station.</summary>
        Task<List<TransportOrderResponse>> GetListTransportOrder(TransportOrderRequest request);

        Task<List<TicketCodeTypeResponse>> GetListTicketCodeType();

        Task<List<RouteResponse>> GetListRoute(int companyId, int appId);

        Task<List<EmployeeResponse>> GetListEmployee(int companyId);

        Task<List<VehicleResponse>> GetListVehicle(VehicleRequest request);

        /// <summary>
        /// Add and Update answer with the same TicketCodeUpdateResponse type, so a page can handle
        /// both results in one place.
        /// </summary>
        Task<TicketCodeUpdateResponse> Add(CreateTransportOrderRequest request);

        Task<TicketCodeUpdateResponse> Update(UpdateTransportOrderRequest request);

        /// <summary>
        /// The order is named by its Guid together with the company id, both sent to the server.
        /// </summary>
        Task<bool> Delete(Guid ticketCodeId, int companyId);

        Task<bool> UpdateLeaveStation(UpdateLeaveStationCommand command);

        Task<bool> UpdatePassengerCount(UpdatePassengerCountCommand command);

        Task<bool> UpdateReturnToStation(UpdateReturnToStationCommand command);

        /// <summary>
        /// Unlike the other step calls, replacing an order answers with a response object rather
        /// than a bool.
        /// </summary>
        Task<TicketCodeCommandResponse> UpdateReplaceOrder(ReplaceTicketCodeCommand command);

        Task<List<TicketCodeHistoryResponse>> GetListTicketHistory(GetListTicketHistoryRequest request);
    }
}
