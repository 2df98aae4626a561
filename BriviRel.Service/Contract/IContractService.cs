using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities.RequestEntity;
using BriviRel.Entities.ResponeEntity;
using BriviRel.Entities.ResponeEntity.Contract;

namespace BriviRel.Service
{
    /// <summary>The vehicles' transport contracts.</summary>
    public interface IContractService
    {
        /// <summary>The contracts of the vehicles in the range; null when the server gave no answer.</summary>
        Task<List<ContractRespone>> GetListContract(ContractRequest request);

        Task<ContractDetailRespone> GetContractDetail(ContractDetailRequest request);
    }
}
