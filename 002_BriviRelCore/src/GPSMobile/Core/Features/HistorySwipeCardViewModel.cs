/*
 * Loads the signed-in user's swipe card history for a date range and exposes it for binding. The
 * range starts as the last 30 days, ending at construction time. The list is fetched once in
 * Initialize and again whenever either date property changes, because OnPropertyChanged watches
 * both names. Each fetch builds a request from the current dates and UserInfo.UserId and replaces
 * ListHistorySwipeCard with the service response.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using BriviRel.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BriviRel.Service;
using BriviRel.Entities;
using BriviRel.Core.Resources;
using Rg.Plugins.Popup.Extensions;
using BriviRel.Core;

namespace GPSMobile.Core.Features
{
    public class HistorySwipeCardViewModel : ViewModelBase
    {
        private readonly ISwipeCardService _swipeCardService;
        /// <summary>
        /// Default window runs from 30 days before construction up to the moment of construction,
        /// with the time of day kept on both ends.
        /// </summary>
        private DateTime selectedStartDate = DateTime.Now.AddDays(-30);
        private DateTime selectedEndDate = DateTime.Now;
        private List<HistorySwipeCardResponse> listHistorySwipeCard = new List<HistorySwipeCardResponse>();

        public HistorySwipeCardViewModel(INavigationService navigationService, ISwipeCardService swipeCardService) : base(navigationService)
        {
            _swipeCardService = swipeCardService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            GetListHistorySwipeCard();
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The names are matched as strings, so renaming either property without updating this
            // check stops the reload. SetProperty raises the event only when the value changes, so
            // re-picking the same date does not refetch, while changing both dates fires two
            // fetches.
            if (e.PropertyName == "SelectedStartDate" || e.PropertyName == "SelectedEndDate")
            {
                GetListHistorySwipeCard();
            }
        }

        #region Parameters

        public DateTime SelectedStartDate
        {
            get => selectedStartDate;
            set => SetProperty(ref selectedStartDate, value);
        }

        public DateTime SelectedEndDate
        {
            get => selectedEndDate;
            set => SetProperty(ref selectedEndDate, value);
        }

        public List<HistorySwipeCardResponse> ListHistorySwipeCard
        {
            get => listHistorySwipeCard;
            set => SetProperty(ref listHistorySwipeCard, value);
        }

        #endregion

        #region Methods

        void GetListHistorySwipeCard()
        {
            // The request lambda reads the date properties when it runs, not when this method was
            // called. The response handler swaps in a new list reference rather than changing the
            // old one.
            RunOnBackground(async () =>
            {
                HistorySwipeCardRequest request = new HistorySwipeCardRequest()
                {
                    DayStart = SelectedStartDate,
                    DayEnd = SelectedEndDate,
                    UserID = UserInfo.UserId
                };
                return await _swipeCardService.GetHistorySwipeCard(request);
            }, response =>
            {
                ListHistorySwipeCard = response;
            });
        }

        #endregion
    }
}
