/*
 * Backs a two-tab driver KPI screen. Tab 0 shows the current driver's own daily scores for one
 * month as three spline area series. Tab 1 ranks drivers of the current company for a single day
 * or, with IsShowMonth set, a whole month. Both data sets load in the constructor and reload
 * whenever the matching selected date changes, either through the previous/next commands or
 * through SelectMonthEvent/SelectDateEvent, which UpdateDateTime handles after SelectDate opens a
 * calendar page. SelectedTabIndex decides which date a picker result or step command changes.
 * Selecting a chart point or a rank row navigates to the KpiDriverDayPage tab with a driver id and
 * a date.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;
using BriviRel.Core;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using Syncfusion.SfChart.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using BriviRel.Service;

namespace GPSMobile.Core.Features
{
    public class KpiDriverMonthViewModel : ViewModelBase
    {
        private ChartSeriesCollection chartSeries = new ChartSeriesCollection();
        /// <summary>
        /// Point-me anchor starts on day 1 of the current month at midnight. Month steps keep that
        /// day, but a picker value is stored exactly as chosen.
        /// </summary>
        private DateTime selectedDatePointMe = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 0, 0);
        /// <summary>
        /// Rank anchor is today at midnight, read either as one day or, in month mode, as the month
        /// that contains it.
        /// </summary>
        private DateTime selectedDateRank = DateTime.Today;
        private int selectedTabIndex;
        /// <summary>
        /// False means day ranking and true means month ranking; SwitchDateType flips it.
        /// </summary>
        private bool isShowMonth = false;
        private int columnSpan = 1;
        private readonly IKPIDriverService _kPIDriverService;
        private ObservableCollection<KpiDriverRankDataByMonthResponse> listRank = new ObservableCollection<KpiDriverRankDataByMonthResponse>();
        private KpiDriverRankDataByMonthResponse userRank1 = new KpiDriverRankDataByMonthResponse();
        private KpiDriverRankDataByMonthResponse userRank2 = new KpiDriverRankDataByMonthResponse();
        private KpiDriverRankDataByMonthResponse userRank3 = new KpiDriverRankDataByMonthResponse();
        /// <summary>
        /// Holds the ranking as returned by the service, kept alongside the observable ListRank
        /// copy.
        /// </summary>
        public List<KpiDriverRankDataByMonthResponse> listRankOrigin;
        /// <summary>
        /// GenDataChart points all three sources at the same list; each series reads a different Y
        /// field from it.
        /// </summary>
        public List<ChartData> ChartDataSourceSummary = new List<ChartData>();
        public List<ChartData> ChartDataSourceSafe = new List<ChartData>();
        public List<ChartData> ChartDataSourceSave = new List<ChartData>();

        private ChartData currentChartInfo = new ChartData();
        private KpiDriverPointMeDataByMonthResponse pointMe;

        public KpiDriverMonthViewModel(INavigationService navigationService, IKPIDriverService kPIDriverService) : base(navigationService)
        {
            _kPIDriverService = kPIDriverService;
            TrackballCreatedCommand = new DelegateCommand<ChartTrackballCreatedEventArgs>(TrackballCreated);
            SelectDateCommand = new DelegateCommand(SelectDate);
            SelectNextDateCommand = new DelegateCommand(SelectNextDate);
            SelectPreviousDateCommand = new DelegateCommand(SelectPreviousDate);
            SwitchDateTypeCommand = new DelegateCommand(SwitchDateType);
            PushDetailPointMeCommand = new DelegateCommand<object>(PushDetailPointMe);
            PushDetailRankCommand = new DelegateCommand<object>(PushDetailRank);
            // Both picker events feed the same handler. OnDestroy removes both subscriptions;
            // without that step this instance stays subscribed after the page is gone.
            EventAggregator.GetEvent<SelectMonthEvent>().Subscribe(UpdateDateTime);
            EventAggregator.GetEvent<SelectDateEvent>().Subscribe(UpdateDateTime);
            // Both tabs are loaded up front, so switching tabs needs no fetch of its own.
            GetDataPointMe();
            GetDataRank();
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectMonthEvent>().Unsubscribe(UpdateDateTime);
            EventAggregator.GetEvent<SelectDateEvent>().Unsubscribe(UpdateDateTime);
        }

        #region Parameters

        public ChartSeriesCollection ChartSeries
        {
            get => chartSeries;
            set => SetProperty(ref chartSeries, value);
        }

        public KpiDriverPointMeDataByMonthResponse PointMe
        {
            get => pointMe;
            set => SetProperty(ref pointMe, value);
        }

        public int SelectedTabIndex
        {
            get => selectedTabIndex;
            set => SetProperty(ref selectedTabIndex, value);
        }

        public DateTime SelectedDatePointMe
        {
            get => selectedDatePointMe;
            set => SetProperty(ref selectedDatePointMe, value);
        }

        public DateTime SelectedDateRank
        {
            get => selectedDateRank;
            set => SetProperty(ref selectedDateRank, value);
        }

        public bool IsShowMonth
        {
            get => isShowMonth;
            set => SetProperty(ref isShowMonth, value);
        }

        public int ColumnSpan
        {
            get => columnSpan;
            set => SetProperty(ref columnSpan, value);
        }

        public ObservableCollection<KpiDriverRankDataByMonthResponse> ListRank
        {
            get => listRank;
            set => SetProperty(ref listRank, value);
        }

        public List<KpiDriverRankDataByMonthResponse> ListRankOrigin
        {
            get => listRankOrigin;
            set => SetProperty(ref listRankOrigin, value);
        }

        public KpiDriverRankDataByMonthResponse UserRank1
        {
            get => userRank1;
            set => SetProperty(ref userRank1, value);
        }

        public KpiDriverRankDataByMonthResponse UserRank2
        {
            get => userRank2;
            set => SetProperty(ref userRank2, value);
        }

        public KpiDriverRankDataByMonthResponse UserRank3
        {
            get => userRank3;
            set => SetProperty(ref userRank3, value);
        }

        public ChartData CurrentChartInfo
        {
            get => currentChartInfo;
            set => SetProperty(ref currentChartInfo, value);
        }

        #endregion

        #region Commands

        public DelegateCommand<ChartTrackballCreatedEventArgs> TrackballCreatedCommand { get; set; }
        public DelegateCommand SelectDateCommand { get; set; }
        public DelegateCommand SelectNextDateCommand { get; set; }
        public DelegateCommand SelectPreviousDateCommand { get; set; }
        public DelegateCommand SwitchDateTypeCommand { get; set; }
        public DelegateCommand<object> PushDetailPointMeCommand { get; set; }
        public DelegateCommand<object> PushDetailRankCommand { get; set; }

        #endregion

        void SwitchDateType()
        {
            SafeExecute(() =>
            {
                // Month mode widens ColumnSpan to 2. The ranking then reloads for the same
                // SelectedDateRank, now read as a month or as a single day.
                IsShowMonth = !IsShowMonth;
                ColumnSpan = IsShowMonth ? 2 : 1;
                GetDataRank();
            });
        }

        void GetDataPointMe()
        {
            RunOnBackground(async () =>
            {
                KpiDriverPointMeDataByMonthRequest request = new KpiDriverPointMeDataByMonthRequest();
                request.FromDate = SelectedDatePointMe.ToString("dd/MM/yyyy");
                // With the anchor on day 1 at midnight, adding a month and subtracting a minute
                // lands on the month's last day at 23:59, so a 30-day month gives day 30. Only the
                // date part is sent, in dd/MM/yyyy form.
                request.ToDate = SelectedDatePointMe.AddMonths(1).AddMinutes(-1).ToString("dd/MM/yyyy");
                // The language id is Vietnamese only when the app language is Vietnamese; every
                // other setting maps to English.
                request.LanguageId = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English);
                request.UserID = UserInfo.UserId;
                return await _kPIDriverService.GetKpiDriverPointMeDataByMonth(request);
            }, response =>
            {
                // A null response or one without rank names counts as no data. PointMe is cleared,
                // and the chart series and CurrentChartInfo keep their previous values.
                if (response != null && !string.IsNullOrEmpty(response.SafeRankName) && !string.IsNullOrEmpty(response.EcoRankName) && !string.IsNullOrEmpty(response.SafeRankName))
                {
                    PointMe = response;
                    // Preselects today's entry for the summary card. For a month other than the
                    // current one nothing matches, and CurrentChartInfo becomes null; it also
                    // becomes null when Datas is null.
                    CurrentChartInfo = PointMe.Datas?.Where(x => x.Date.Date == DateTime.Now.Date).FirstOrDefault();
                    GenDataChart(response.Datas);
                }
                else
                {
                    PointMe = null;
                }
            });
        }

        void GenDataChart(List<ChartData> list)
        {
            // A null or empty list leaves the previous sources and the drawn series untouched.
            if (list != null && list.Count > 0)
            {
                ChartDataSourceSummary = list;
                ChartDataSourceSafe = list;
                ChartDataSourceSave = list;
                DrawChartSeries();
            }
        }

        void DrawChartSeries()
        {
            // The old collection is emptied before a new one replaces it through ChartSeries,
            // whose setter raises the change the chart binds to.
            ChartSeries.Clear();
            ChartSeriesCollection seriesCollection = new ChartSeriesCollection();
            // All three series share DayInMonth as X and monotonic splines. They differ only in Y
            // field and colour, and are added in the order rank, safe, eco.
            SplineAreaSeries rankScoreSeries = new SplineAreaSeries()
            {
                Opacity = 0.6,
                Color = Color.FromHex("#4541FF"),
                StrokeWidth = 2,
                XBindingPath = "DayInMonth",
                YBindingPath = "RankScore",
                ItemsSource = ChartDataSourceSummary,
                SplineType = SplineType.Monotonic
            };
            SplineAreaSeries safeScoreSeries = new SplineAreaSeries()
            {
                Opacity = 0.6,
                StrokeWidth = 2,
                Color = Color.FromHex("#1F8743"),
                XBindingPath = "DayInMonth",
                YBindingPath = "SafeScore",
                ItemsSource = ChartDataSourceSafe,
                SplineType = SplineType.Monotonic
            };
            SplineAreaSeries ecoScoreSeries = new SplineAreaSeries()
            {
                Opacity = 0.6,
                Color = Color.FromHex("#1AACAC"),
                StrokeWidth = 2,
                XBindingPath = "DayInMonth",
                YBindingPath = "EcoScore",
                ItemsSource = ChartDataSourceSave,
                SplineType = SplineType.Monotonic
            };

            // Add series to collection
            seriesCollection.Add(rankScoreSeries);
            seriesCollection.Add(safeScoreSeries);
            seriesCollection.Add(ecoScoreSeries);

            // Draw
            ChartSeries = seriesCollection;
        }

        void TrackballCreated(ChartTrackballCreatedEventArgs e)
        {
            SafeExecute(() =>
            {
                if (e.ChartPointsInfo != null && e.ChartPointsInfo.Count > 0)
                {
                    // Uses the first point under the trackball. Every data point must be a
                    // ChartData, since Cast throws on any other type.
                    var temp = e.ChartPointsInfo.Select(c => c.DataPoint).Cast<ChartData>().ToList();
                    CurrentChartInfo = temp.FirstOrDefault();
                }
                else
                {
                    // With no points under the trackball, the card shows a blank ChartData rather
                    // than null.
                    CurrentChartInfo = new ChartData();
                }
            });
        }

        void GetDataRank()
        {
            RunOnBackground(async () =>
            {
                // In day mode the range runs from the anchor to one minute before the next day,
                // which is 00:00 to 23:59 when the anchor is at midnight.
                DateTime startDate = SelectedDateRank;
                DateTime endDate = SelectedDateRank.AddDays(1).AddMinutes(-1);
                if (IsShowMonth)
                {
                    // In month mode both ends snap to day 1 of the month, and the end then moves
                    // one month on and back one minute. A 31-day month therefore gives day 1 00:00
                    // to day 31 23:59.
                    startDate = new DateTime(startDate.Year, startDate.Month, 1, 0, 0, 0);
                    endDate = new DateTime(endDate.Year, endDate.Month, 1, 0, 0, 0);
                    endDate = endDate.AddMonths(1);
                    endDate = endDate.AddMinutes(-1);
                }
                KpiDriverRankDataByMonthRequest request = new KpiDriverRankDataByMonthRequest()
                {
                    CompanyID = CurrentComanyID,
                    FromDate = startDate,
                    ToDate = endDate,
                    UserIDs = new string[0]
                };
                return await _kPIDriverService.GetKpiDriverRankDataByMonth(request);
            }, response =>
            {
                if (response != null && response.Count > 0)
                {
                    // STT is a 1-based position in the order the service returned, which can
                    // differ from the score order used for the podium. Only the row whose DriverId
                    // equals StaticSettings.DriverId gets its view button shown.
                    for (int i = 0; i < response.Count; i++)
                    {
                        response[i].STT = i + 1;
                        if (response[i].DriverId == StaticSettings.DriverId)
                        {
                            response[i].IsVisibleViewButton = true;
                        }
                    }
                    ListRankOrigin = response;
                    ListRank = response.ToObservableCollection();
                    // The podium is reset before filling. With fewer than three drivers, the
                    // unused slots stay blank instead of keeping the last period's entries; for
                    // example, two rows fill UserRank1 and UserRank2 and leave UserRank3 empty.
                    UserRank1 = new KpiDriverRankDataByMonthResponse();
                    UserRank2 = new KpiDriverRankDataByMonthResponse();
                    UserRank3 = new KpiDriverRankDataByMonthResponse();
                    // The podium is ordered by AverageScore, highest first. Ties keep the service
                    // order because OrderByDescending is a stable sort.
                    var temp = response.OrderByDescending(x => x.AverageScore).Take(3).ToList();
                    for (int i = 0; i < temp.Count; i++)
                    {
                        if (i == 0)
                        {
                            UserRank1 = temp[0];
                        }
                        else if (i == 1)
                        {
                            UserRank2 = temp[1];
                        }
                        else if (i == 2)
                        {
                            UserRank3 = temp[2];
                        }
                    }
                }
                else
                {
                    // On an empty result ListRankOrigin, ListRank and the podium are all reset.
                    ListRankOrigin = new List<KpiDriverRankDataByMonthResponse>();
                    ListRank = new ObservableCollection<KpiDriverRankDataByMonthResponse>();
                    UserRank1 = new KpiDriverRankDataByMonthResponse();
                    UserRank2 = new KpiDriverRankDataByMonthResponse();
                    UserRank3 = new KpiDriverRankDataByMonthResponse();
                }
            });
        }

        public void UpdateDateTime(PickerDateResponse param)
        {
            // Only TimeSelect picker results are handled; any other picker type arriving on these
            // events is ignored.
            if (param.PickerType == (int)ComboboxType.TimeSelect)
            {
                if (SelectedTabIndex == 0)
                {
                    // Because && binds tighter than ||, this rejects any month after the current
                    // one: a later month in this year, or any date in a later year.
                    if (param.Value.Month > DateTime.Now.Month && param.Value.Year == DateTime.Now.Year || param.Value.Year > DateTime.Now.Year)
                    {
                        DisplayMessage.ShowMessageError(MobileResource.Common_Message_Search_Month);
                        return;
                    }
                    // The picked value is stored as chosen and then used as the start of the month
                    // range.
                    SelectedDatePointMe = param.Value;
                    GetDataPointMe();
                }
                else
                {
                    if (IsShowMonth)
                    {
                        if (param.Value.Month > DateTime.Now.Month && param.Value.Year == DateTime.Now.Year || param.Value.Year > DateTime.Now.Year)
                        {
                            DisplayMessage.ShowMessageError(MobileResource.Common_Message_Search_Month);
                            return;
                        }
                        SelectedDateRank = param.Value;
                        GetDataRank();
                    }
                    else
                    {
                        // Day mode accepts today but refuses any later day.
                        if (param.Value.Date > DateTime.Now.Date)
                        {
                            DisplayMessage.ShowMessageError(MobileResource.Common_Message_Search_Day);
                            return;
                        }
                        SelectedDateRank = param.Value;
                        GetDataRank();
                    }
                }
            }
        }

        public void SelectDate()
        {
            SafeExecute(async () =>
            {
                DateTime dateTime = DateTime.MinValue;
                // The picker opens on the date of the active tab.
                if (SelectedTabIndex == 0)
                {
                    dateTime = SelectedDatePointMe;
                }
                else
                {
                    dateTime = SelectedDateRank;
                }

                NavigationParameters navigationParameters = new NavigationParameters()
                {
                    { "DataPicker" , dateTime },
                    { "PickerType", ComboboxType.TimeSelect}
                };
                // Only the rank tab in day mode uses a day calendar; every other case picks a
                // month. UpdateDateTime, which is subscribed to both events, handles the chosen
                // value.
                if (SelectedTabIndex == 1 && !IsShowMonth)
                {
                    await NavigationService.NavigateAsync("SelectDateCalendar", navigationParameters);
                }
                else
                {
                    await NavigationService.NavigateAsync("SelectMonthCalendar", navigationParameters);
                }
            });
        }

        void SelectPreviousDate()
        {
            SafeExecute(() =>
            {
                if (SelectedTabIndex == 0)
                {
                    // Backward steps have no lower limit in any mode.
                    SelectedDatePointMe = SelectedDatePointMe.AddMonths(-1);
                    GetDataPointMe();
                }
                else
                {
                    if (IsShowMonth)
                    {
                        SelectedDateRank = SelectedDateRank.AddMonths(-1);
                        GetDataRank();
                    }
                    else
                    {
                        SelectedDateRank = SelectedDateRank.AddDays(-1);
                        GetDataRank();
                    }
                }
                
            });
        }

        void SelectNextDate()
        {
            SafeExecute(() =>
            {
                if (SelectedTabIndex == 0)
                {
                    // Forward steps stop at the current month, so the month view never moves past
                    // the present.
                    if (SelectedDatePointMe.Month == DateTime.Now.Month && SelectedDatePointMe.Year == DateTime.Now.Year)
                    {
                        DisplayMessage.ShowMessageError(MobileResource.Common_Message_Search_Month);
                        return;
                    }
                    SelectedDatePointMe = SelectedDatePointMe.AddMonths(1);
                    GetDataPointMe();
                }
                else
                {
                    if (IsShowMonth)
                    {
                        if (SelectedDateRank.Month == DateTime.Now.Month && SelectedDateRank.Year == DateTime.Now.Year)
                        {
                            DisplayMessage.ShowMessageError(MobileResource.Common_Message_Search_Month);
                            return;
                        }
                        SelectedDateRank = SelectedDateRank.AddMonths(1);
                        GetDataRank();
                    }
                    else
                    {
                        // In day mode, stepping forward from today or any later day is refused, so
                        // the ranking never shows a future day.
                        if (SelectedDateRank.Date >= DateTime.Now.Date)
                        {
                            DisplayMessage.ShowMessageError(MobileResource.Common_Message_Search_Day);
                            return;
                        }
                        SelectedDateRank = SelectedDateRank.AddDays(1);
                        GetDataRank();
                    }
                }
            });
        }

        void PushDetailPointMe(object obj)
        {
            SafeExecute(async () =>
            {
                if (obj != null)
                {
                    // Only a ChartData argument navigates; anything else is ignored with no
                    // message.
                    ChartData response = obj as ChartData;
                    if (response != null)
                    {
                        // The detail always opens for the current driver from
                        // StaticSettings.DriverId, together with the selected point's date.
                        NavigationParameters navigationParameters = new NavigationParameters()
                        {
                            { "Driver", StaticSettings.DriverId },
                            { "Date", response.Date }
                        };
                        await NavigationService.SelectTabAsync("KpiDriverDayPage", navigationParameters);
                    }
                }
            });
        }

        void PushDetailRank(object obj)
        {
            SafeExecute(async () =>
            {
                if (obj != null)
                {
                    KpiDriverRankDataByMonthResponse response = obj as KpiDriverRankDataByMonthResponse;
                    if (response != null)
                    {
                        // A rank row passes its own DriverId with SelectedDateRank. In month mode
                        // that is the stored anchor date rather than a specific day inside the
                        // ranked month.
                        NavigationParameters navigationParameters = new NavigationParameters()
                        {
                            { "Driver", response.DriverId },
                            { "Date", SelectedDateRank }
                        };
                        await NavigationService.SelectTabAsync("KpiDriverDayPage", navigationParameters);
                    }
                }
            });
        }
    }
}
