/*
 * Posts the contract list and detail requests to two paths under api/contract, each wrapped in
 * TryCallAsync with no fallback value, so both give callers the same result when the server does
 * not answer.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities.RequestEntity;
using BriviRel.Entities.ResponeEntity;
using BriviRel.Entities.ResponeEntity.Contract;

namespace BriviRel.Service
{
    /// <summary>The contracts through the API.</summary>
    public class ContractService : ServiceBase, IContractService
    {
        public Task<List<ContractRespone>> GetListContract(ContractRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<ContractRequest, List<ContractRespone>>("api/contract/list", request));
        }

        public Task<ContractDetailRespone> GetContractDetail(ContractDetailRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<ContractDetailRequest, ContractDetailRespone>("api/contract/detail", request));
        }
    }
}
