/*
 * Holds the single activity-details trip opened from the report. OnNavigatedTo takes it from the
 * "ActivityDetailsItem" parameter, the key ActivityDetailsReportViewModel names as its
 * DetailParameterKey, and exposes it as SelectedActivityDetails for the page.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Archives.ActivityDetails
{
    /// <summary>The detail of one trip of the activity-details report, received as "ActivityDetailsItem".</summary>
    public class ActivityDetailsDetailReportViewModel : ReportBase<ReportRequestBase, IActivityDetailsService, ActivityDetailsModel>
    {
        public ActivityDetailsDetailReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("DetailsReport_Label_TitlePageDetail");
        }

        private ActivityDetailsModel selectedActivityDetails;
        public ActivityDetailsModel SelectedActivityDetails
        {
            get => selectedActivityDetails;
            set => SetProperty(ref selectedActivityDetails, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // When the key is absent, the trip already held is kept.
            if (parameters.TryGetValue("ActivityDetailsItem", out ActivityDetailsModel item))
            {
                SelectedActivityDetails = item;
            }
        }
    }
}
