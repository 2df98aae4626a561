using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriviRel.Service
{
    /// <summary>A report: its rows for a request.</summary>
    public interface IReportService<TRequest, TModel>
    {
        /// <summary>The rows, numbered from 1 in OrderNumber; null when the server gave no answer.</summary>
        Task<List<TModel>> GetData(TRequest request);
    }
}
