/*
 * Loads one driver's KPI data for a single day and turns it into two radar charts, one for the
 * Safe evaluation type and one for the Save type. The selected date and the driver id feed
 * GetData, which builds the request on a background task. When the response is usable, GetData
 * rebuilds both charts before publishing the response. Dates come from the default of today, from
 * navigation parameters, from the calendar picker through SelectDateEvent, or from the previous
 * and next commands, while driver changes arrive through OnReloadDriverIdEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviRel.Core.Models;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using BriviRel.Core.Resources;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.SfChart.XForms;

namespace GPSMobile.Core.Features
{
    public class KpiDriverDayViewModel : ViewModelBase
    {
        readonly IKPIDriverService _kPIDriverService;

        /// <summary>
        /// Last response that passed the TotalRank and TotalScore check, or null when the latest
        /// load returned nothing usable.
        /// </summary>
        private KpiDriverDataByDayResponse kpiDriverDataByDay;

        /// <summary>
        /// Starts at midnight today, and the constructor's first load uses this value.
        /// </summary>
        private DateTime selectedDate = DateTime.Today;

        private ChartSeriesCollection chartSeriesSafe = new ChartSeriesCollection();

        private ChartSeriesCollection chartSeriesSave = new ChartSeriesCollection();

        /// <summary>
        /// Point lists behind the radar series. Each chart build replaces them with new lists, and
        /// the series made by the Draw methods keep references to the lists that were current when
        /// they were drawn.
        /// </summary>
        public List<ChartDataModel> ChartDataSourceStandardSafe = new List<ChartDataModel>();

        public List<ChartDataModel> ChartDataSourceActuallySafe = new List<ChartDataModel>();

        public List<ChartDataModel> ChartDataSourceStandardSave = new List<ChartDataModel>();
        public List<ChartDataModel> ChartDataSourceActuallySave = new List<ChartDataModel>();

        private EvaluationsByType evaluationTypeSafe = new EvaluationsByType();

        private EvaluationsByType evaluationTypeSave = new EvaluationsByType();
        /// <summary>
        /// Taken from StaticSettings when the view model is created, and later changed by
        /// navigation parameters or by ReloadDriverId.
        /// </summary>
        private int DriverId = StaticSettings.DriverId;

        /// <summary>
        /// Wires the three commands, subscribes to the date and driver events, then starts loading
        /// today's data for the settings driver right away.
        /// </summary>
        public KpiDriverDayViewModel(INavigationService navigationService,
                                     IKPIDriverService kPIDriverService)
                                    : base(navigationService)
        {
            _kPIDriverService = kPIDriverService;

            SelectDateCommand = new DelegateCommand(SelectDate);
            SelectNextDateCommand = new DelegateCommand(SelectNextDate);
            SelectPreviousDateCommand = new DelegateCommand(SelectPreviousDate);

            EventAggregator.GetEvent<SelectDateEvent>()
                           .Subscribe(UpdateDateTime);
            EventAggregator.GetEvent<OnReloadDriverIdEvent>()
                           .Subscribe(ReloadDriverId);
            GetData();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Navigation reloads only when both Date and Driver are supplied, so a Date on its own
            // is ignored. Assigning SelectedDate already reloads when the date changes. The
            // explicit GetData afterwards loads with the new driver id, including when the date is
            // unchanged.
            if (parameters != null &&
                parameters.ContainsKey("Date"))
            {
                var date = parameters.GetValue<DateTime>("Date");
                if (parameters.ContainsKey("Driver"))
                {
                    var driverId = parameters.GetValue<int>("Driver");
                    SelectedDate = date;
                    DriverId = driverId;
                    GetData();
                }
            }
        }

        public override void OnDestroy()
        {
            // Removes the same two handlers the constructor subscribed, so this instance stops
            // reacting to date and driver events once destroyed.
            EventAggregator.GetEvent<SelectDateEvent>()
                               .Unsubscribe(UpdateDateTime);
            EventAggregator.GetEvent<OnReloadDriverIdEvent>()
                          .Unsubscribe(ReloadDriverId);
        }

        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set
            {
                // The callback runs only when the new value differs from the current one, so
                // assigning the same date triggers no reload here.
                SetProperty(ref selectedDate, value, () =>
                {
                    GetData();
                });
            }
        }

        /// <summary>
        /// Bound chart series. The Draw methods replace the whole collection, which makes this
        /// setter raise a change notification.
        /// </summary>
        public ChartSeriesCollection ChartSeriesSafe
        {
            get => chartSeriesSafe;
            set => SetProperty(ref chartSeriesSafe, value);
        }

        public ChartSeriesCollection ChartSeriesSave
        {
            get => chartSeriesSave;
            set => SetProperty(ref chartSeriesSave, value);
        }

        public EvaluationsByType EvaluationTypeSafe
        {
            get => evaluationTypeSafe;
            set => SetProperty(ref evaluationTypeSafe, value);
        }

        public EvaluationsByType EvaluationTypeSave
        {
            get => evaluationTypeSave;
            set => SetProperty(ref evaluationTypeSave, value);
        }

        public KpiDriverDataByDayResponse KpiDriverDataByDay
        {
            get => kpiDriverDataByDay;
            set => SetProperty(ref kpiDriverDataByDay, value);

        }

        public DelegateCommand SelectDateCommand { get; set; }

        public DelegateCommand SelectNextDateCommand { get; set; }

        public DelegateCommand SelectPreviousDateCommand { get; set; }


        /// <summary>
        /// The bool payload is ignored, and the id is always reread from StaticSettings.
        /// </summary>
        private void ReloadDriverId(bool args)
        {
            DriverId = StaticSettings.DriverId;
            GetData();
        }

        private void GetData()
        {
            RunOnBackground(async () =>
            {
                // The request is built inside the background delegate, so it uses DriverId and
                // SelectedDate as they are when the delegate runs. ToDate is the last minute of
                // the selected day: a midnight date gives 23:59 of that day, so both strings
                // match, while a date carrying 10:00 gives 09:59 of the next day. The slash in the
                // format becomes the current culture's date separator. Vietnamese maps to the Vi
                // id and every other language to En.
                var request = new KpiDriverDataByDayRequest()
                {
                    DriverID = DriverId,
                    FromDate = SelectedDate.ToString("dd/MM/yyyy"),
                    ToDate = SelectedDate.AddDays(1).AddMinutes(-1).ToString("dd/MM/yyyy"),
                    LanguageID = Settings.CurrentLanguage == CultureCountry.Vietnamese ? (int)CultureLanguageIdEnum.Vi : (int)CultureLanguageIdEnum.En
                };

                return await _kPIDriverService.GetKpiDriverDataByDay(request);
            },
                                    (response) =>
                                    {
                                        // A response counts as usable only if it is non-null and
                                        // has both TotalRank and TotalScore, and the charts are
                                        // rebuilt before KpiDriverDataByDay is set. Otherwise only
                                        // KpiDriverDataByDay is cleared, and the chart series and
                                        // evaluation properties keep their previous values.
                                        if (response != null && !string.IsNullOrEmpty(response.TotalRank) && !string.IsNullOrEmpty(response.TotalScore))
                                        {
                                            GenEvaluationTypeSafeChart(response.EvaluationsByType);
                                            GenEvaluationTypeSaveChart(response.EvaluationsByType);
                                            KpiDriverDataByDay = response;
                                        }
                                        else
                                            KpiDriverDataByDay = null;
                                    },
                                    showLoading: true);
        }

        private void GenEvaluationTypeSafeChart(List<EvaluationsByType> list)
        {
            // A null or empty list changes nothing. Otherwise both point lists are replaced before
            // the lookup. If no entry has the Safe type id, the lists end up empty while the bound
            // series and EvaluationTypeSafe stay as they were.
            if (list != null && list.Count > 0)
            {
                ChartDataSourceStandardSafe = new List<ChartDataModel>();
                ChartDataSourceActuallySafe = new List<ChartDataModel>();
                var vehicleRunning = list.FirstOrDefault(x => x.TypeId == (int)EvaluationType.Safe);
                if (vehicleRunning != null)
                {
                    EvaluationTypeSafe = vehicleRunning;

                    foreach (var item in vehicleRunning.Evaluations)
                    {
                        // Each evaluation always gets a standard point from OrderDisPlay. The
                        // actual point reads a null OrderDisPlayActual as 0, which yields a point
                        // of value 0. A value with no rank entry, such as 7, adds no point and
                        // leaves the actual series shorter than the standard one.
                        var tilteRank = GetTilteRank(item.OrderDisPlay);
                        ChartDataSourceStandardSafe.Add(new ChartDataModel(item.Name, tilteRank.Value));
                        var tilteRankActually = GetTilteRank(item.OrderDisPlayActual.GetValueOrDefault());
                        if (tilteRankActually != null)
                            ChartDataSourceActuallySafe.Add(new ChartDataModel(item.Name, tilteRankActually.Value));
                    }
                    DrawChartSeriesSafe();
                }

            }
        }

        /// <summary>
        /// Same steps as GenEvaluationTypeSafeChart, but for the entry whose TypeId is the Save
        /// type, filling the Save lists and EvaluationTypeSave.
        /// </summary>
        private void GenEvaluationTypeSaveChart(List<EvaluationsByType> list)
        {

            if (list != null && list.Count > 0)
            {
                ChartDataSourceStandardSave = new List<ChartDataModel>();
                ChartDataSourceActuallySave = new List<ChartDataModel>();
                var vehicleRunning = list.FirstOrDefault(x => x.TypeId == (int)EvaluationType.Save);
                if (vehicleRunning != null)
                {
                    EvaluationTypeSave = vehicleRunning;

                    foreach (var item in vehicleRunning.Evaluations)
                    {
                        var tilteRank = GetTilteRank(item.OrderDisPlay);
                        ChartDataSourceStandardSave.Add(new ChartDataModel(item.Name, tilteRank.Value));
                        var tilteRankActually = GetTilteRank(item.OrderDisPlayActual.GetValueOrDefault());
                        if (tilteRankActually != null)
                            ChartDataSourceActuallySave.Add(new ChartDataModel(item.Name, tilteRankActually.Value));
                    }
                    DrawChartSeriesSave();
                }
            }
        }

        private void DrawChartSeriesSafe()
        {
            // Empties the old collection first, then builds and assigns a new one. Assigning a new
            // instance, rather than refilling the old one, is what raises the ChartSeriesSafe
            // change notification.
            ChartSeriesSafe.Clear();
            var seriesCollection = new ChartSeriesCollection();
            // Two semi-transparent area series share the axes: each point's Name is a spoke and
            // its Value the radius. The standard series is added first and the actual series
            // second.
            var standardSeries = new RadarSeries
            {
                Label = MobileResource.Chart_Title_ScoreDisplay,
                Opacity = 0.6,
                StrokeWidth = 2,
                DrawType = PolarRadarSeriesDrawType.Area,
                LegendIcon = ChartLegendIcon.SeriesType,
                XBindingPath = "Name",
                YBindingPath = "Value",
                ItemsSource = ChartDataSourceStandardSafe
            };

            var actualSeries = new RadarSeries
            {
                Label = MobileResource.Chart_Title_ScoreActual,
                Opacity = 0.6,
                StrokeWidth = 2,
                DrawType = PolarRadarSeriesDrawType.Area,
                LegendIcon = ChartLegendIcon.SeriesType,
                XBindingPath = "Name",
                YBindingPath = "Value",
                ItemsSource = ChartDataSourceActuallySafe
            };
            seriesCollection.Add(standardSeries);
            seriesCollection.Add(actualSeries);

            ChartSeriesSafe = seriesCollection;
        }

        /// <summary>
        /// Same layout as DrawChartSeriesSafe, bound to the Save point lists and published through
        /// ChartSeriesSave.
        /// </summary>
        private void DrawChartSeriesSave()
        {
            ChartSeriesSave.Clear();
            var seriesCollection = new ChartSeriesCollection();
            var standardSeries = new RadarSeries
            {
                Label = MobileResource.Chart_Title_ScoreDisplay,
                Opacity = 0.6,
                StrokeWidth = 2,
                DrawType = PolarRadarSeriesDrawType.Area,
                LegendIcon = ChartLegendIcon.SeriesType,
                XBindingPath = "Name",
                YBindingPath = "Value",
                ItemsSource = ChartDataSourceStandardSave
            };

            var actualSeries = new RadarSeries
            {
                Label = MobileResource.Chart_Title_ScoreActual,
                Opacity = 0.6,
                StrokeWidth = 2,
                DrawType = PolarRadarSeriesDrawType.Area,
                LegendIcon = ChartLegendIcon.SeriesType,
                XBindingPath = "Name",
                YBindingPath = "Value",
                ItemsSource = ChartDataSourceActuallySave
            };
            seriesCollection.Add(standardSeries);
            seriesCollection.Add(actualSeries);

            ChartSeriesSave = seriesCollection;
        }

        /// <summary>
        /// Builds a fresh table of six ranks, from 5 down to 0, on every call. Each entry's Value
        /// equals its OrderDisPlay and its name comes from the KpiRank description. An input of 3
        /// returns the entry with Value 3, and any input outside 0 to 5 returns null.
        /// </summary>
        private KpiRankModel GetTilteRank(int orderDisPlay)
        {
            var ranks = new List<KpiRankModel>
            {
                new KpiRankModel { Name = ((KpiRank)5).ToDescription(), Value = 5, OrderDisPlay = 5 },
                new KpiRankModel { Name = ((KpiRank)4).ToDescription(), Value = 4, OrderDisPlay = 4},
                new KpiRankModel { Name = ((KpiRank)3).ToDescription(), Value = 3, OrderDisPlay = 3},
                new KpiRankModel { Name = ((KpiRank)2).ToDescription(), Value = 2, OrderDisPlay = 2},
                new KpiRankModel { Name = ((KpiRank)1).ToDescription(), Value = 1, OrderDisPlay = 1},
                new KpiRankModel { Name = ((KpiRank)0).ToDescription(), Value = 0, OrderDisPlay = 0}
            };
            return ranks.FirstOrDefault(x => x.OrderDisPlay == orderDisPlay);
        }

        /// <summary>
        /// Handler for SelectDateEvent, which ignores events from other picker types. A date after
        /// today shows an error and keeps the current date, while today itself is accepted. The
        /// value is assigned with whatever time of day it carries.
        /// </summary>
        public void UpdateDateTime(PickerDateResponse param)
        {
            if (param.PickerType == (int)ComboboxType.Calendar)
            {
                if (param.Value.Date > DateTime.Today)
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_Search_Day, 5000);
                    return;
                }
                SelectedDate = param.Value;

                GetData();
            }
        }

        /// <summary>
        /// Opens the calendar page with the current date and the calendar picker type. The chosen
        /// date comes back through SelectDateEvent to UpdateDateTime, not as a return value.
        /// </summary>
        public void SelectDate()
        {
            SafeExecute(async () =>
            {
                var currentDate = SelectedDate;
                var para = new NavigationParameters
                {
                    { "DataPicker", currentDate },
                    { "PickerType", ComboboxType.Calendar }
                };
                await NavigationService.NavigateAsync("SelectDateCalendar", para);
            });
        }

        /// <summary>
        /// Steps back one day with no lower limit, run inside SafeExecute.
        /// </summary>
        private void SelectPreviousDate()
        {
            SafeExecute(() =>
            {

                SelectedDate = SelectedDate.AddDays(-1);
                GetData();
            });
        }

        private void SelectNextDate()
        {
            SafeExecute(() =>
            {
                // Refuses to move forward once the selected day is today or later, so the next-day
                // command never goes past today.
                if (SelectedDate.Date >= DateTime.Today)
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_Search_Day, 5000);
                    return;
                }

                SelectedDate = SelectedDate.AddDays(1);
                GetData();
            });
        }
    }

}
