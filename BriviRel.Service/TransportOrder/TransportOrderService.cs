/*
 * Maps each transport-order call to one API request through RequestProvider under
 * api/transportorder. The lookups that take only plain ids or nothing use GET with the ids in the
 * query string, and every other call POSTs its request or command object as the body. All calls
 * are wrapped by ServiceBase.TryCallAsync, and the class keeps no fields of its own, so the
 * methods can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity.TransportOrder;

namespace BriviRel.Service
{
    /// <summary>The transport orders through the API.</summary>
    public class TransportOrderService : ServiceBase, ITransportOrderService
    {
        public Task<List<TransportOrderResponse>> GetListTransportOrder(TransportOrderRequest request)
        {
            // The filter travels in the POST body, since the request object is sent whole rather
            // than split into query parameters.
            return TryCallAsync(() => RequestProvider.PostAsync<TransportOrderRequest, List<TransportOrderResponse>>("api/transportorder/list", request));
        }

        public Task<List<TicketCodeTypeResponse>> GetListTicketCodeType()
        {
            // This lookup takes no parameters, so every company gets the same ticket types from
            // the server.
            return TryCallAsync(() => RequestProvider.GetAsync<List<TicketCodeTypeResponse>>("api/transportorder/tickettypes"));
        }

        public Task<List<RouteResponse>> GetListRoute(int companyId, int appId)
        {
            // Both ids are formatted into the query with default integer formatting, so with
            // companyId 5 and appId 2 the path ends in companyId=5&appId=2.
            return TryCallAsync(() => RequestProvider.GetAsync<List<RouteResponse>>($"api/transportorder/routes?companyId={companyId}&appId={appId}"));
        }

        public Task<List<EmployeeResponse>> GetListEmployee(int companyId)
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<EmployeeResponse>>($"api/transportorder/employees?companyId={companyId}"));
        }

        public Task<List<VehicleResponse>> GetListVehicle(VehicleRequest request)
        {
            // Unlike routes and employees, the vehicle lookup is POSTed, because its filter is a
            // request object and not single ids.
            return TryCallAsync(() => RequestProvider.PostAsync<VehicleRequest, List<VehicleResponse>>("api/transportorder/vehicles", request));
        }

        public Task<TicketCodeUpdateResponse> Add(CreateTransportOrderRequest request)
        {
            // Add and Update differ only in the request type and path, and both read a
            // TicketCodeUpdateResponse.
            return TryCallAsync(() => RequestProvider.PostAsync<CreateTransportOrderRequest, TicketCodeUpdateResponse>("api/transportorder/add", request));
        }

        public Task<TicketCodeUpdateResponse> Update(UpdateTransportOrderRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<UpdateTransportOrderRequest, TicketCodeUpdateResponse>("api/transportorder/update", request));
        }

        public Task<bool> Delete(Guid ticketCodeId, int companyId)
        {
            // The body is an anonymous object, so the names of its two properties are the field
            // names that get serialized; renaming them changes what the server receives.
            return TryCallAsync(() => RequestProvider.PostAsync<object, bool>("api/transportorder/delete", new { Pk_TicketCodeID = ticketCodeId, Fk_CompanyID = companyId }));
        }

        public Task<bool> UpdateLeaveStation(UpdateLeaveStationCommand command)
        {
            // The three trip-step calls that follow, leaving the station, the passenger count and
            // the return, each POST their command to their own path and read a bool.
            return TryCallAsync(() => RequestProvider.PostAsync<UpdateLeaveStationCommand, bool>("api/transportorder/leavestation", command));
        }

        public Task<bool> UpdatePassengerCount(UpdatePassengerCountCommand command)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<UpdatePassengerCountCommand, bool>("api/transportorder/passengercount", command));
        }

        public Task<bool> UpdateReturnToStation(UpdateReturnToStationCommand command)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<UpdateReturnToStationCommand, bool>("api/transportorder/returntostation", command));
        }

        public Task<TicketCodeCommandResponse> UpdateReplaceOrder(ReplaceTicketCodeCommand command)
        {
            // Replacement reads a TicketCodeCommandResponse, so its result carries more than
            // success or failure.
            return TryCallAsync(() => RequestProvider.PostAsync<ReplaceTicketCodeCommand, TicketCodeCommandResponse>("api/transportorder/replace", command));
        }

        public Task<List<TicketCodeHistoryResponse>> GetListTicketHistory(GetListTicketHistoryRequest request)
        {
            // The history filter is POSTed as a request object, like the order list.
            return TryCallAsync(() => RequestProvider.PostAsync<GetListTicketHistoryRequest, List<TicketCodeHistoryResponse>>("api/transportorder/history", request));
        }
    }
}
