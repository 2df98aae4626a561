/*
 * Shows the replacement history of one ticket code. On navigation it reads the ticket code ID,
 * asks the transport order service for that ticket's history on a background task, and binds the
 * result to ListData for the page. A command on each row opens that entry's image in a one-photo
 * browser.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels
{
    public class ReplaceOrderHistoryViewModel : ViewModelBase
    {
        private readonly ITransportOrderService _transportOrderService;
        public ICommand ImageCommand { get; private set; }

        public ReplaceOrderHistoryViewModel(INavigationService navigationService,
            ITransportOrderService transportOrderService)
            : base(navigationService)
        {
            _transportOrderService = transportOrderService;
            Title = MobileResource.TransportOrder_ReplaceOrderHistory_Title;
            // The command parameter is the tapped history row, whose ImageUrl becomes the only
            // photo shown.
            ImageCommand = new DelegateCommand<TicketCodeHistoryResponse>(ExecuteImageCommand);
        }

        private ObservableCollection<TicketCodeHistoryResponse> listData;
        public ObservableCollection<TicketCodeHistoryResponse> ListData
        {
            get => listData;
            set => SetProperty(ref listData, value);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // When the parameter is absent or Guid.Empty, no request is made and ListData stays
            // null.
            if (parameters.TryGetValue("Pk_TicketCodeID", out Guid id) && id != Guid.Empty)
            {
                GetReplaceOrderHistory(id);
            }
        }

        /// <summary>
        /// Initialize does not wait for this call, so the page first appears without data. ListData
        /// is filled later, and SetProperty raises the change notification.
        /// </summary>
        private async void GetReplaceOrderHistory(Guid id)
        {
            await RunOnBackground(async () => 
            {
                var request = new GetListTicketHistoryRequest
                {
                    AppID = (int)App.AppType,
                    Fk_CompanyID = CurrentComanyID,
                    Pk_TicketCodeID = id,
                    UserID = UserInfo.UserId
                };
                var response = await _transportOrderService.GetListTicketHistory(request);
                // A null or empty response gives an empty collection rather than null, so the list
                // binds to an empty state.
                if (response != null && response.Count > 0)
                {
                    ListData = response.ToObservableCollection();
                }    
                else
                {
                    ListData = new ObservableCollection<TicketCodeHistoryResponse>();
                }
            });
        }

        private void ExecuteImageCommand(TicketCodeHistoryResponse item)
        {
            SafeExecute(() =>
            {
                var photos = new List<Photo>();

                photos.Add(new Photo()
                {
                    URL = item.ImageUrl
                });

                // On Android the browser gets an action-button handler that closes it. On other
                // platforms no handler is set.
                if (Device.RuntimePlatform == Device.Android)
                {
                    new PhotoBrowser
                    {
                        Photos = photos,
                        ActionButtonPressed = (index) =>
                        {
                            PhotoBrowser.Close();
                        },
                        EnableGrid = true
                    }.Show();
                }
                else
                {
                    new PhotoBrowser
                    {
                        Photos = photos,
                        ActionButtonPressed = null,
                        EnableGrid = true
                    }.Show();
                }
            });
        }
    }
}
