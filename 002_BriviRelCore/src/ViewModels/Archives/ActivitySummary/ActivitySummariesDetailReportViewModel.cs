/*
 * Holds the single activity-summary row opened from the report. OnNavigatedTo takes it from the
 * "ActivitySummariesItem" parameter, the key ActivitySummariesReportViewModel names as its
 * DetailParameterKey, and exposes it as SelectedActivitySummaries for the page.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Archives.ActivitySummary
{
    /// <summary>The detail of one row of the activity-summary report, received as "ActivitySummariesItem".</summary>
    public class ActivitySummariesDetailReportViewModel : ReportBase<ReportRequestBase, IActivitySummariesService, ActivitySummariesModel>
    {
        public ActivitySummariesDetailReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("ActivitySummariesReport_Label_Detail");
        }

        private ActivitySummariesModel selectedActivitySummaries;
        public ActivitySummariesModel SelectedActivitySummaries
        {
            get => selectedActivitySummaries;
            set => SetProperty(ref selectedActivitySummaries, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // When the key is absent, the row already held is kept.
            if (parameters.TryGetValue("ActivitySummariesItem", out ActivitySummariesModel item))
            {
                SelectedActivitySummaries = item;
            }
        }
    }
}
