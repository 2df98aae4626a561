/*
 * Shows the detail of one fuel summary total picked on another page. The title is set from a
 * resource at construction. On navigation, the selected response is read from the navigation
 * parameters under a fixed key and stored through SetProperty. The report base receives the
 * request, service and response types, plus the navigation and column-visibility services.
 */
using BriviRel.Service;
using Prism.Navigation;
using Syncfusion.Data.Extensions;
using BriviRel.Entities;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Resources;

namespace BriviRel.Core.ViewModels
{
    public class FuelsSummariesTotalDetailViewModel : ReportBase<BriviRel.Entities.FuelsSummariesTotalRequest, FuelsSummariesTotalService, FuelsSummariesTotalResponse>
    {
        FuelsSummariesTotalResponse selectedFuelsSummaries;

        public FuelsSummariesTotalResponse SelectedFuelsSummaries
        {
            get { return selectedFuelsSummaries; }
            set { SetProperty(ref selectedFuelsSummaries, value); }
        }

        public FuelsSummariesTotalDetailViewModel(INavigationService navigationService,
                                             IShowHideColumnService showHideColumnService
                                                
                                         ) : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.FuelsSummariesReport_Label_TitlePageDetail;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The base handling runs before the selection is read.
            base.OnNavigatedTo(parameters);
            // If the key is absent, the selection keeps its previous value, which starts as null.
            if (parameters.TryGetValue("ReportFuelsSummariesTotalSelected", out FuelsSummariesTotalResponse _selectedFuelsSummaries))
            {
                SelectedFuelsSummaries = _selectedFuelsSummaries;
            }
        }
    }
}
