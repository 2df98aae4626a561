/*
 * Reads the company's drivers with a GET whose query carries paging and ordering, and deletes one
 * with a POST, both through TryCallAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.Enums;

namespace BriviRel.Service
{
    /// <summary>The company's drivers through the API.</summary>
    public class DriverInforService : ServiceBase, IDriverInforService
    {
        public Task<List<DriverInfor>> GetListDriverByCompanyId(int companyId, int pageIndex = 0, int pageSize = 0, DriverOrderByEnum orderBy = DriverOrderByEnum.ID, DriverSortOderEnum sortOrder = DriverSortOderEnum.ASC)
        {
            // Enums are cast to int, so their numbers rather than their names go into the query.
            // For example, companyId 7, pageIndex 2 and pageSize 20 give
            // companyId=7&pageIndex=2&pageSize=20, followed by the two numbers.
            return TryCallAsync(() => RequestProvider.GetAsync<List<DriverInfor>>($"api/driver/list?companyId={companyId}&pageIndex={pageIndex}&pageSize={pageSize}&orderBy={(int)orderBy}&sortOrder={(int)sortOrder}"));
        }

        public Task<bool> DeleteDriver(int companyId, int driverId)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<object, bool>("api/driver/delete", new { CompanyId = companyId, DriverId = driverId }));
        }
    }
}
