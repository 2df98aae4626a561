using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The company's drivers.</summary>
    public interface IDriverInforService
    {
        /// <summary>The company's drivers, a page of pageSize from pageIndex (0: all); null when the server gave no answer.</summary>
        Task<List<DriverInfor>> GetListDriverByCompanyId(int companyId, int pageSize = 0, int pageIndex = 0);

        /// <summary>Deletes the company's driver; false when refused or not answered.</summary>
        Task<bool> DeleteDriver(int companyId, int driverId);
    }
}
