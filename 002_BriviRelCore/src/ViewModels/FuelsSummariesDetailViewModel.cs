/*
 * Shows one fuel summary record in detail. The constructor sets the page title from a resource
 * string, and the record itself arrives as a navigation parameter when the page is navigated to.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    public class FuelsSummariesDetailViewModel : ReportBase<FuelsSummariesRequest, FuelsSummariesService, FuelsSummariesModel>
    {
        #region Fields

        private FuelsSummariesModel selectedFuelsSummaries;
        #endregion

        #region Properties      

        public FuelsSummariesModel SelectedFuelsSummaries { get { return selectedFuelsSummaries; } set { SetProperty(ref selectedFuelsSummaries, value); } }
        #endregion        
       
        #region Constructors

        public FuelsSummariesDetailViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService) : base(navigationService, showHideColumnService)
        {
            this.Title = MobileResource.FuelsSummariesReport_Label_TitlePageDetail;
        }

        #endregion
        
        #region Overrided methods

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // If the "ReportFuelsSummariesSelected" key is missing, TryGetValue returns false and
            // SelectedFuelsSummaries keeps its earlier value, which is null on a freshly built
            // page.
            if (parameters.TryGetValue("ReportFuelsSummariesSelected", out FuelsSummariesModel fuelsSummariesModel))
            {
                // Assigning through the property rather than the field routes the value through
                // SetProperty.
                this.SelectedFuelsSummaries = fuelsSummariesModel;
            }
        }

        #endregion
    }
}
