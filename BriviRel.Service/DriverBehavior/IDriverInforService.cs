using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.Enums;

namespace BriviRel.Service
{
    /// <summary>The company's drivers.</summary>
    public interface IDriverInforService
    {
        /// <summary>A page of the company's drivers (page size 0: all of them), in the order asked; null when the server gave no answer.</summary>
        Task<List<DriverInfor>> GetListDriverByCompanyId(int companyId, int pageIndex = 0, int pageSize = 0, DriverOrderByEnum orderBy = DriverOrderByEnum.ID, DriverSortOderEnum sortOrder = DriverSortOderEnum.ASC);

        /// <summary>Deletes the company's driver; false when refused or not answered.</summary>
        Task<bool> DeleteDriver(int companyId, int driverId);
    }
}
