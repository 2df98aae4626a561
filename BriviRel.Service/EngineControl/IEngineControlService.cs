using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Remote engine control: sending a command and the list of commands sent.</summary>
    public interface IEngineControlService
    {
        /// <summary>Sends the command; null when the server gave no answer.</summary>
        Task<SendEngineControlResponse> SendEngineControl(SendEngineControlRequest request);

        /// <summary>The company's commands, newest first; null when the server gave no answer.</summary>
        Task<List<EngineControlHistory>> GetListEngineControl(int companyId);
    }
}
