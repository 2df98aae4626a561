using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriviRel.Service
{
    /// <summary>A report through the API: the request is posted to the report's address, the rows come back.</summary>
    public abstract class ReportServiceBase<TRequest, TModel> : ServiceBase, IReportService<TRequest, TModel>
    {
        private readonly string uri;

        protected ReportServiceBase(string uri)
        {
            this.uri = uri;
        }

        public Task<List<TModel>> GetData(TRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<TRequest, List<TModel>>(uri, request));
        }
    }
}
