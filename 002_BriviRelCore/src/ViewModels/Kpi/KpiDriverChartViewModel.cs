/*
 * Loads one driver's KPI for a single day and flattens its evaluations, which arrive grouped by
 * type, into one list for display. All of the work happens in OnNavigatedTo once both "Driver" and
 * "Date" are present, and the request sends that same day as both ends of the range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Kpi
{
    /// <summary>
    /// A driver's scores of one day, criterion by criterion ("Driver" and "Date", from a day of
    /// RankDriverPage); a day with no trips shows no score and no criteria.
    /// </summary>
    public class KpiDriverChartViewModel : ViewModelBase
    {
        private readonly IKPIDriverService _kPIDriverService;

        public KpiDriverChartViewModel(INavigationService navigationService, IKPIDriverService kPIDriverService) : base(navigationService)
        {
            _kPIDriverService = kPIDriverService;
        }

        private string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        private KpiDriverDataByDayResponse kpiDriverDataByDay;
        public KpiDriverDataByDayResponse KpiDriverDataByDay
        {
            get => kpiDriverDataByDay;
            set => SetProperty(ref kpiDriverDataByDay, value);
        }

        private List<Evaluation> evaluations = new List<Evaluation>();
        public List<Evaluation> Evaluations
        {
            get => evaluations;
            set => SetProperty(ref evaluations, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // If either parameter is missing, nothing is loaded and the title stays empty.
            if (parameters != null && parameters.TryGetValue("Driver", out int driverId) && parameters.TryGetValue("Date", out DateTime date))
            {
                Title = date.ToString("dd/MM/yyyy");
                // The dates go to the service as dd/MM/yyyy text, with two-digit day and month and
                // the day first. The language id follows the app's culture.
                RunOnBackground(async () => await _kPIDriverService.GetKpiDriverDataByDay(new KpiDriverDataByDayRequest
                {
                    DriverID = driverId,
                    FromDate = date.ToString("dd/MM/yyyy"),
                    ToDate = date.ToString("dd/MM/yyyy"),
                    LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
                }), response =>
                {
                    // An empty or missing TotalScore is treated as no data: the response is
                    // dropped, so the page shows neither score nor criteria.
                    KpiDriverDataByDay = string.IsNullOrEmpty(response?.TotalScore) ? null : response;
                    // Example: two types holding three and two evaluations give one list of five,
                    // in type order; with no data the list is empty rather than null.
                    Evaluations = KpiDriverDataByDay?.EvaluationsByType.SelectMany(x => x.Evaluations).ToList() ?? new List<Evaluation>();
                }, showLoading: true);
            }
        }
    }
}
