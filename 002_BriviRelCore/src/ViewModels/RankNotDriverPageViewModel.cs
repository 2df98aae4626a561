/*
 * Fetches the current month's driver ranking for the company when the page first appears. It
 * numbers the rows and makes every row's View button visible before binding. A row's command
 * passes that driver's id as "Driver" to RankDriverPage, which then treats the driver as someone
 * else's.
 */
using System;
using System.Collections.Generic;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The ranking of the company's drivers on the current month, for a user who is not a driver
    /// (the home menu's "RankDriverPage"); a row's "View" opens that driver's scores.
    /// </summary>
    public class RankNotDriverPageViewModel : ViewModelBase
    {
        private readonly IKPIDriverService _kPIDriverService;

        public RankNotDriverPageViewModel(INavigationService navigationService, IKPIDriverService kPIDriverService) : base(navigationService)
        {
            _kPIDriverService = kPIDriverService;
            NavigateRankUserCommand = new DelegateCommand<KpiDriverRankDataByMonthResponse>(NavigateRankUser);
        }

        private List<KpiDriverRankDataByMonthResponse> listRank = new List<KpiDriverRankDataByMonthResponse>();
        public List<KpiDriverRankDataByMonthResponse> ListRank
        {
            get => listRank;
            set => SetProperty(ref listRank, value);
        }

        public DelegateCommand<KpiDriverRankDataByMonthResponse> NavigateRankUserCommand { get; }

        public override void OnPageAppearingFirstTime()
        {
            GetData();
        }

        private void GetData()
        {
            RunOnBackground(async () =>
            {
                // The month runs from its first day to one minute before the next month's first
                // day. On 17 March that is 1 March 00:00 to 31 March 23:59.
                var fromDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                return await _kPIDriverService.GetKpiDriverRankDataByMonth(new KpiDriverRankDataByMonthRequest
                {
                    CompanyID = CurrentComanyID,
                    FromDate = fromDate,
                    ToDate = fromDate.AddMonths(1).AddMinutes(-1),
                    UserIDs = new string[0]
                });
            }, response =>
            {
                // A null answer shows as an empty ranking.
                response = response ?? new List<KpiDriverRankDataByMonthResponse>();
                // STT is the 1-based row number in the order the server returned, so the first row
                // gets 1.
                for (int i = 0; i < response.Count; i++)
                {
                    // Every driver's scores may be opened by a user who is not a driver.
                    response[i].STT = i + 1;
                    response[i].IsVisibleViewButton = true;
                }
                ListRank = response;
            }, showLoading: true);
        }

        private void NavigateRankUser(KpiDriverRankDataByMonthResponse item)
        {
            if (item == null)
            {
                return;
            }
            // A null row does nothing; otherwise only the driver's id is passed.
            SafeExecute(async () => await NavigationService.NavigateAsync("RankDriverPage", new NavigationParameters { { "Driver", item.DriverId } }));
        }
    }
}
