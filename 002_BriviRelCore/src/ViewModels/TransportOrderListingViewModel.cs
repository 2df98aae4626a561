/*
 * Loads the orders once on first show and splits one server list into ListOrderWaiting and
 * ListOrderGoing by status. Each row command opens its form through OpenOrderPage, which hands the
 * tapped order on under ParameterKey.LVC; the add command passes none. OnNavigatedTo reloads both
 * lists only when a form returns a change flag, while Delete removes an order from the waiting
 * list locally without a reload.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The company's transport orders not yet back at their station: those waiting at their station
    /// (leave it, change them, delete them) and those on the way (count the passengers, replace the
    /// ticket, see its history, return to the station). The forms hand back "IsUpdateTransportOrder"
    /// or "IsSaveTransportOrder" when an order changed, and the lists load again.
    /// </summary>
    public class TransportOrderListingViewModel : ViewModelBase
    {
        private readonly ITransportOrderService _transportOrderService;

        public TransportOrderListingViewModel(INavigationService navigationService, ITransportOrderService transportOrderService) : base(navigationService)
        {
            _transportOrderService = transportOrderService;
            BackPageCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.GoBackAsync(null, true, true)));
            // A null order makes OpenOrderPage send no order, so the same form opens empty for a
            // new order.
            AddTransportOrderCommand = new DelegateCommand(() => OpenOrderPage("CreateNewTransportOrderPage", null));
            UpdateInfoCommand = new DelegateCommand<TransportOrderResponse>(order => OpenOrderPage("CreateNewTransportOrderPage", order));
            LeaveStationCommand = new DelegateCommand<TransportOrderResponse>(order => OpenOrderPage("LeaveStationPage", order));
            CountPassengerCommand = new DelegateCommand<TransportOrderResponse>(order => OpenOrderPage("CountPassengerPage", order));
            ReturnToStationCommand = new DelegateCommand<TransportOrderResponse>(order => OpenOrderPage("ReturnToStationPage", order));
            ReplaceCommand = new DelegateCommand<TransportOrderResponse>(order => OpenOrderPage("ReplaceOrderPage", order));
            // The history page gets only the ticket's id, not the whole order.
            ImageCommand = new DelegateCommand<TransportOrderResponse>(order => SafeExecute(async () =>
                await NavigationService.NavigateAsync("ReplaceOrderHistoryPage", new NavigationParameters { { "Pk_TicketCodeID", order.Pk_TicketCodeId } })));
            DeleteCommand = new DelegateCommand<TransportOrderResponse>(Delete);
        }

        public ICommand BackPageCommand { get; }

        public ICommand AddTransportOrderCommand { get; }

        public ICommand UpdateInfoCommand { get; }

        public ICommand LeaveStationCommand { get; }

        public ICommand DeleteCommand { get; }

        public ICommand CountPassengerCommand { get; }

        public ICommand ReturnToStationCommand { get; }

        public ICommand ReplaceCommand { get; }

        /// <summary>Opens the history of the order's tickets and their photos.</summary>
        public ICommand ImageCommand { get; }

        /// <summary>
        /// Both lists start empty so the page binds to something before the first load; a load
        /// swaps in new collections instead of filling these.
        /// </summary>
        private ObservableCollection<TransportOrderResponse> listOrderWaiting = new ObservableCollection<TransportOrderResponse>();
        /// <summary>The orders issued and waiting at their start station.</summary>
        public ObservableCollection<TransportOrderResponse> ListOrderWaiting
        {
            get => listOrderWaiting;
            set => SetProperty(ref listOrderWaiting, value);
        }

        private ObservableCollection<TransportOrderResponse> listOrderGoing = new ObservableCollection<TransportOrderResponse>();
        /// <summary>The orders that left their station and are not back.</summary>
        public ObservableCollection<TransportOrderResponse> ListOrderGoing
        {
            get => listOrderGoing;
            set => SetProperty(ref listOrderGoing, value);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            GetListTransportOrder();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The two flags are read under different keys, one from ParameterKey and one literal;
            // returning without either keeps the lists as they are.
            if (parameters.ContainsKey(ParameterKey.IsUpdateTransportOrder) || parameters.ContainsKey("IsSaveTransportOrder"))
            {
                GetListTransportOrder();
            }
        }

        private void GetListTransportOrder()
        {
            // Shows the loading indicator while the company's orders for this user and app type
            // are fetched.
            RunOnBackground(async () =>
            {
                return await _transportOrderService.GetListTransportOrder(new TransportOrderRequest
                {
                    Fk_CompanyID = CurrentComanyID,
                    UserID = UserInfo.UserId,
                    AppID = (int)App.AppType
                });
            }, list =>
            {
                // A null result leaves both lists as they were, so a failed load still shows the
                // last orders.
                if (list != null)
                {
                    // Every order falls in at most one list: Selling goes to waiting, any status
                    // but Selling and ReturnToStation goes to going, and ReturnToStation orders
                    // appear in neither.
                    ListOrderWaiting = list.Where(x => x.TicketCodeStatus == TransportOrderStatusEnum.Selling).ToObservableCollection();
                    ListOrderGoing = list.Where(x => x.TicketCodeStatus != TransportOrderStatusEnum.Selling && x.TicketCodeStatus != TransportOrderStatusEnum.ReturnToStation).ToObservableCollection();
                }
            }, showLoading: true);
        }

        private void OpenOrderPage(string page, TransportOrderResponse order)
        {
            SafeExecute(async () =>
            {
                var parameters = new NavigationParameters();
                // With no order the parameters stay empty, so no ParameterKey.LVC key reaches the
                // page.
                if (order != null)
                {
                    parameters.Add(ParameterKey.LVC, order);
                }
                await NavigationService.NavigateAsync(page, parameters);
            });
        }

        /// <summary>Deletes a waiting order once the user agrees.</summary>
        private void Delete(TransportOrderResponse order)
        {
            SafeExecute(async () =>
            {
                // The confirmation text takes the order's ticket number; Cancel ends here with
                // nothing sent.
                var agreed = await PageDialog.DisplayAlertAsync(MobileResource.Common_Message_Warning,
                    string.Format(MobileResource.Get("TransportOrderLising_Message_ConfirmDelete"), order.TicketCodeNumber),
                    MobileResource.Common_Button_OK, MobileResource.Common_Button_Cancel);
                if (!agreed)
                {
                    return;
                }
                // The order is deleted by its ticket id within the current company; on success
                // only ListOrderWaiting drops it, as no reload follows.
                if (await _transportOrderService.Delete(order.Pk_TicketCodeId, CurrentComanyID))
                {
                    ListOrderWaiting.Remove(order);
                }
                else
                {
                    // On a false reply the lists stay unchanged and the user is asked to try
                    // later.
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryLater);
                }
            });
        }
    }
}
