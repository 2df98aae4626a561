/*
 * Shows one temperature row. The page title comes from a resource, and when the page is navigated
 * to, the row passed under "ReportTableTemperature" becomes SelectTemperatureItem for binding.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities.ResponeEntity;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>The detail of a row of the temperature table, handed on as "ReportTableTemperature".</summary>
    public class ReportDetailTemperaturePageViewModel : ViewModelBase
    {
        public ReportDetailTemperaturePageViewModel(INavigationService navigationService) : base(navigationService)
        {
            Title = MobileResource.Get("ReportTemperature_Label_TitlePageDetail");
        }

        private TemperatureVehicleResponse selectTemperatureItem;
        public TemperatureVehicleResponse SelectTemperatureItem
        {
            get => selectTemperatureItem;
            set => SetProperty(ref selectTemperatureItem, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // If the key is missing, or its value is of another type, the item already shown stays
            // unchanged.
            if (parameters.TryGetValue("ReportTableTemperature", out TemperatureVehicleResponse row))
            {
                SelectTemperatureItem = row;
            }
        }
    }
}
