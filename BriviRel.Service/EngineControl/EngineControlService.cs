/*
 * Posts an engine command to api/enginecontrol/send and reads a company's sent commands with a GET
 * carrying companyId, each through TryCallAsync with no fallback value, so a failed call gives the
 * interface's no-answer result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Remote engine control through the API.</summary>
    public class EngineControlService : ServiceBase, IEngineControlService
    {
        public Task<SendEngineControlResponse> SendEngineControl(SendEngineControlRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<SendEngineControlRequest, SendEngineControlResponse>("api/enginecontrol/send", request));
        }

        public Task<List<EngineControlHistory>> GetListEngineControl(int companyId)
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<EngineControlHistory>>($"api/enginecontrol/list?companyId={companyId}"));
        }
    }
}
