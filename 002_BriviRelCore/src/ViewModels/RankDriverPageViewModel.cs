using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.Models;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// A driver's scores: the "Driver" tab lists the days of the current month with trips, the
    /// "User" tab the months of the year so far. The driver is the signed-in user's (the home
    /// menu's "RankDriverPage" for a driver) or the one "Driver" names (from RankNotDriverPage).
    /// </summary>
    public class RankDriverPageViewModel : ViewModelBase
    {
        private readonly IKPIDriverService _kPIDriverService;
        private int driverId;
        private bool isOtherDriver;

        public RankDriverPageViewModel(INavigationService navigationService, IKPIDriverService kPIDriverService) : base(navigationService)
        {
            _kPIDriverService = kPIDriverService;
            NavigateCommand = new DelegateCommand<RankDriverItem>(Navigate);
        }

        /// <summary>
        /// A row's "View": for the signed-in user's own driver, its KPI page (KpiDriverMainPage, whose
        /// tabs show the signed-in driver); for another driver, the scores of that day (or of the
        /// month's first day) criterion by criterion.
        /// </summary>
        public DelegateCommand<RankDriverItem> NavigateCommand { get; }

        private List<RankDriverItem> listDay = new List<RankDriverItem>();
        public List<RankDriverItem> ListDay
        {
            get => listDay;
            set => SetProperty(ref listDay, value);
        }

        private List<RankDriverItem> listMonth = new List<RankDriverItem>();
        public List<RankDriverItem> ListMonth
        {
            get => listMonth;
            set => SetProperty(ref listMonth, value);
        }

        private string driverName;
        public string DriverName
        {
            get => driverName;
            set => SetProperty(ref driverName, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters != null && parameters.TryGetValue("Driver", out int driver))
            {
                driverId = driver;
                isOtherDriver = true;
            }
            base.OnNavigatedTo(parameters);
        }

        public override void OnPageAppearingFirstTime()
        {
            GetData();
        }

        private void GetData()
        {
            RunOnBackground(async () =>
            {
                var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                var days = await GetPointMe(month, month.AddMonths(1).AddMinutes(-1));
                var months = new List<RankDriverItem>();
                for (var first = new DateTime(month.Year, 1, 1); first <= month; first = first.AddMonths(1))
                {
                    var point = await GetPointMe(first, first.AddMonths(1).AddMinutes(-1));
                    // A month with no trips has no rank and no row.
                    if (!string.IsNullOrEmpty(point?.SummaryRankName))
                    {
                        months.Add(new RankDriverItem { Date = first, Score = point.RankScore, Rank = point.SummaryRankName });
                    }
                }
                return Tuple.Create(days, months);
            }, response =>
            {
                DriverName = response.Item1?.DriverName;
                driverId = response.Item1?.DriverId ?? driverId;
                ListDay = response.Item1?.Datas?.Select(x => new RankDriverItem { Date = x.Date, Score = x.RankScore, Rank = x.SummaryRankName }).ToList() ?? new List<RankDriverItem>();
                ListMonth = response.Item2;
            }, showLoading: true);
        }

        private void Navigate(RankDriverItem item)
        {
            if (item == null)
            {
                return;
            }
            SafeExecute(async () => await NavigationService.NavigateAsync(isOtherDriver ? "KpiDriverChartPage" : "KpiDriverMainPage", new NavigationParameters
            {
                { "Driver", driverId },
                { "Date", item.Date }
            }));
        }

        private Task<KpiDriverPointMeDataByMonthResponse> GetPointMe(DateTime fromDate, DateTime toDate)
        {
            return _kPIDriverService.GetKpiDriverPointMeDataByMonth(new KpiDriverPointMeDataByMonthRequest
            {
                FromDate = fromDate.ToString("dd/MM/yyyy"),
                ToDate = toDate.ToString("dd/MM/yyyy"),
                LanguageId = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                UserID = UserInfo.UserId,
                DriverID = driverId
            });
        }
    }
}
