/*
 * Lists contracts for the user's online vehicles within a date range, filters them by text, and
 * opens a tapped contract's detail. Initialize and DateSelected both go through GetListContract,
 * which validates the range, then loads on a background task. Each successful load is kept whole
 * in ListContractOrigin, and ListContract holds the filtered view. Both the load callback and the
 * debounced search filter PrivateCode case-insensitively. SelectContract passes the tapped item
 * under the "Contract" key, which ContractDetailViewModel reads.
 */
using BriviRel.Core.Extensions;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.RequestEntity;
using BriviRel.Entities.ResponeEntity.Contract;
using BriviRel.Service;
using BriviRel.Utilities;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels
{
    public class ContractViewModel : ViewModelBase
    {
        private readonly IContractService _contractService;
        /// <summary>
        /// Holds the token source of the newest pending search, so each new keystroke can cancel
        /// the one before.
        /// </summary>
        CancellationTokenSource cts;
        private ObservableCollection<Entities.ResponeEntity.Contract.ContractRespone> listContract;
        /// <summary>
        /// Search filters this full copy rather than ListContract, so clearing the text brings back
        /// every loaded contract.
        /// </summary>
        private List<Entities.ResponeEntity.Contract.ContractRespone> ListContractOrigin { get; set; } = new List<Entities.ResponeEntity.Contract.ContractRespone>();
        /// <summary>
        /// The default range runs from midnight on the first of this month to now; e.g. on the 20th
        /// it spans about 19 days, inside the 60-day limit.
        /// </summary>
        private DateTime dateStart = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 0, 0);
        private DateTime dateEnd = DateTime.Now;
        public string searchedText;
        public ICommand SearchVehicleCommand { get; }
        public ICommand DateSelectedCommand { get; }
        public ICommand SelectContractCommand { get; }

        public ContractViewModel(INavigationService navigationService, IContractService contractService) : base(navigationService)
        {
            _contractService = contractService;

            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(SearchVehicle);
            DateSelectedCommand = new DelegateCommand(DateSelected);
            SelectContractCommand = new DelegateCommand<Object>(SelectContract);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            GetListContract(false);
            // Reports a view of the contract page to subscribers through the event aggregator.
            EventAggregator.GetEvent<UserBehaviorEvent>().Publish(new UserBehaviorModel { Page = MenuKeyEnums.ContractPage, ActionType = UserActionType.View });

        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        public ObservableCollection<ContractRespone> ListContract
        {
            get { return listContract; }
            set { SetProperty(ref listContract, value); }
        }
        public string SearchedText
        {
            get { return searchedText; }
            set { SetProperty(ref searchedText, value); }
        }
        public DateTime DateStart
        {
            get { return dateStart; }
            set { SetProperty(ref dateStart, value); }
        }
        public DateTime DateEnd
        {
            get { return dateEnd; }
            set { SetProperty(ref dateEnd, value); }
        }

        private void SearchVehicle(TextChangedEventArgs args)
        {
            // Null text is ignored; empty or whitespace text still runs and restores the full
            // list.
            if (args.NewTextValue == null)
                return;
            if (cts != null)
            {
                // Cancelling makes the older task's Task.Delay throw, so that task ends Canceled
                // and its continuation sets nothing; only the last input within 500 ms updates the
                // list.
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();

            Task.Run(async () =>
            {
                await Task.Delay(500, cts.Token);
                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                {
                    return ListContractOrigin;
                }
                // Both sides are upper-cased for a case-insensitive substring match, e.g. "ab"
                // matches PrivateCode "XAB1".
                return ListContractOrigin.FindAll(v => (v.PrivateCode.ToUpper()).Contains(args.NewTextValue.ToUpper()));
            }, cts.Token).ContinueWith((task) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The continuation runs for every outcome, but only a completed task replaces
                    // the list; canceled or faulted searches leave it alone.
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        ListContract = task.Result.ToObservableCollection();
                    }
                });
            });
        }

        private bool CheckValidateInput()
        {
            // A start date whose day is after today is rejected with the from-date message.
            if (DateTime.Compare(DateStart, DateTime.MinValue) < 0 || DateTime.Compare(DateEnd, DateTime.MaxValue) > 0 || DateStart.Date > DateTime.Now.Date)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_ErrorIsNotRuleFromDate, 5000d);
                return false;
            }
            // An end date whose day is after today is rejected with the to-date message.
            if (DateTime.Compare(DateEnd, DateTime.MaxValue) > 0 || DateEnd.Date > DateTime.Now.Date)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_ErrorIsNotRuleToDate, 5000d);
                return false;
            }
            if (DateStart > DateEnd)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_ErrorFromDateBiggerToDate, 5000d);
                return false;
            }
            // The span is measured in fractional days, e.g. 1 Jan 00:00 to 2 Mar 10:00 in a
            // non-leap year is about 60.4 days and is rejected.
            if ((DateEnd - DateStart).TotalDays > (double)60)
            {
                DisplayMessage.ShowMessageInfo(String.Format(MobileResource.Common_Message_ErrorOverDateSearch,60), 5000d);
                return false;
            }
            return true;
        }

        private void DateSelected()
        {
            // The reload is queued on the main thread, with the loading flag set.
            Device.BeginInvokeOnMainThread(() =>
            {
                GetListContract(true);
            });
        }
        private void GetListContract(bool loading = false)
        {
            if (CheckValidateInput())
            {
                // With no online vehicles nothing is requested, the current list stays, and IsBusy
                // is not changed here.
                if (StaticSettings.ListVehicleOnline != null && StaticSettings.ListVehicleOnline.Count > 0)
                {
                    RunOnBackground(async () =>
                    {

                        return await _contractService.GetListContract(new ContractRequest
                        {
                            FromDate = DateStart,
                            ToDate = DateEnd,
                            VehicleIDs = StaticSettings.ListVehicleOnline.Where(x=>!x.Flags.IsHiddenAllFeature()).Select(x => x.VehicleId).ToList()
                        });
                    }, (result) =>
                    {
                        // An empty result clears the list and origin; a null result keeps them in place.
                        if (result != null)
                        {
                            ListContractOrigin = result;
                            // Reapplies the current search text, so a reload keeps the list
                            // consistent with the search box.
                            if (!string.IsNullOrEmpty(SearchedText))
                            {
                                ListContract = result.FindAll(v => (v.PrivateCode.ToUpper()).Contains(SearchedText.ToUpper())).ToObservableCollection();
                            }
                            else
                            {
                                ListContract = result.ToObservableCollection();
                            }
                        }
                        // The busy flag is cleared whether or not a result arrived.
                        IsBusy = false;
                    }, null, null, null, loading);
                }

            }

        }

        private void SelectContract(Object obj)
        {
            SafeExecute(async () => {
                if (obj != null)
                {
                    // Only Syncfusion list tap arguments lead to navigation; any other argument
                    // type is ignored.
                    var item = obj as Syncfusion.ListView.XForms.ItemTappedEventArgs;
                    if (item != null)
                    {
                        // A direct cast, so ItemData must be a ContractRespone or the cast throws
                        // inside SafeExecute.
                        Entities.ResponeEntity.Contract.ContractRespone Contract = (Entities.ResponeEntity.Contract.ContractRespone)item.ItemData;
                        var param = new NavigationParameters();
                        // ContractDetailViewModel.Initialize reads this same "Contract" key.
                        param.Add("Contract", Contract);
                        await NavigationService.NavigateAsync("ContractDetailPage", param);
                    }
                }
            });
        }
    }
}
