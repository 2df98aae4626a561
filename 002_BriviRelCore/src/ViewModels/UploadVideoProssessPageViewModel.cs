using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>The banner of the uploads to the cloud under way (GlobalResources' counts); closed by its cross or a tap beside it.</summary>
    public class UploadVideoProssessPageViewModel : ViewModelBase
    {
        public UploadVideoProssessPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public void Close()
        {
            SafeExecute(async () => await NavigationService.GoBackAsync());
        }
    }
}
