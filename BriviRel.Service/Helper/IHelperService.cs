using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The help topics of the app.</summary>
    public interface IHelperService
    {
        /// <summary>The help topics of an app in a language; null when the server gave no answer.</summary>
        Task<List<HelperResponse>> GetListHelper(int appId, string culture);
    }
}
