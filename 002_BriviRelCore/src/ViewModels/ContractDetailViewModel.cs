/*
 * Loads and prepares one contract's detail for display. Initialize reads the contract passed under
 * the "Contract" navigation key and requests its detail by PK_ContractDetailID through
 * RunOnBackground. The completion callback adds a viewport meta tag to the HTML fields, formats
 * typed item values, and then assigns ContractDetail so the bound view updates.
 */
using BriviRel.Core.Extensions;
using BriviRel.Entities.Enums;
using BriviRel.Entities.RequestEntity;
using BriviRel.Entities.ResponeEntity;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Navigation;
using System;

namespace BriviRel.Core.ViewModels
{
    public class ContractDetailViewModel : ViewModelBase
    {
        private readonly IContractService _contractService;
        public ContractDetailRespone contractDetail;

        public ContractDetailViewModel(INavigationService navigationService, IContractService contractService) : base(navigationService)
        {
            _contractService = contractService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // A null parameters collection or a missing entry yields null, and then no request is
            // made; the key must match the one ContractViewModel.SelectContract adds.
            var param = parameters?.GetValue<Entities.ResponeEntity.Contract.ContractRespone>("Contract");
            if (param != null)
            {
                GetContractDetail(param.PK_ContractDetailID);

            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        public ContractDetailRespone ContractDetail
        {
            get { return contractDetail; }
            set { SetProperty(ref contractDetail, value); }
        }



        private void GetContractDetail(Guid id)
        {
            // The first lambda runs the service call; the second receives its result; the trailing
            // false sits where ContractViewModel passes its loading flag.
            RunOnBackground(async () =>
            {
                return await _contractService.GetContractDetail(new ContractDetailRequest {PK_ContractDetailID = id, LanguageId = (int)EnumCultureInfo.Vietnamese });
            }, (result) =>
            {
                if (result != null && result != null)
                {
                    // The prepended viewport tag makes the HeadTitle and Term HTML render at
                    // device width with zoom capped at 1.
                    result.HeadTitle = "<meta name=\"viewport\" content=\"width=device-width,initial-scale=1.0,maximum-scale=1\" />" + result.HeadTitle;
                    result.Term = "<meta name=\"viewport\" content=\"width=device-width,initial-scale=1.0,maximum-scale=1\" />" + result.Term;
                    if (result.ItemCategoriesModel != null && result.ItemCategoriesModel.Count > 0)
                    {
                        foreach (var item in result.ItemCategoriesModel)
                        {
                            // Null or empty values are skipped, so the Convert calls never see
                            // empty text; data types other than the two below are left as they
                            // are.
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                // DataType is trimmed so padded type names still match, but the
                                // comparison is case-sensitive.
                                if (item.DataType.Trim() == "Smallmoney")
                                {
                                    // N0 rounds to a whole number with the current culture's group
                                    // separators, e.g. "1500000.6" becomes "1,500,001 VNĐ" under
                                    // en-US.
                                    item.Value = string.Format("{0:N0}", Convert.ToDecimal(item.Value)) + " VNĐ";
                                }
                                else if (item.DataType.Trim() == "Datetime")
                                {
                                    item.Value = DateTimeHelper.FormatDateTime(Convert.ToDateTime(item.Value));
                                }
                            }
                        }
                    }
                    // Assigned only after all formatting, so the view never shows raw values; a
                    // null result keeps the previous detail.
                    ContractDetail = result;
                }
                // The busy flag is cleared whether or not a result arrived.
                IsBusy = false;
            }, null, null, null, false);
        }
    }

}
