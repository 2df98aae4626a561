using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The drivers through the API.</summary>
    public class DriverInforService : ServiceBase, IDriverInforService
    {
        public Task<List<DriverInfor>> GetListDriverByCompanyId(int companyId, int pageSize = 0, int pageIndex = 0)
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<DriverInfor>>($"api/driver/list?companyId={companyId}&pageSize={pageSize}&pageIndex={pageIndex}"));
        }

        public Task<bool> DeleteDriver(int companyId, int driverId)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<object, bool>("api/driver/delete", new { CompanyId = companyId, DriverId = driverId }));
        }
    }
}
