using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Shown on the first start, or when the local data must be set up again: marks the local data
    /// as set up, then opens sign-in.
    /// </summary>
    public class InsertLocalDBPageViewModel : ViewModelBase
    {
        public InsertLocalDBPageViewModel(INavigationService navigationService) : base(navigationService) { }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            SafeExecute(async () =>
            {
                IsBusy = true;
                Settings.IsFistInstallApp = true;
                Settings.IsChangeDataLocalDB = false;
                IsBusy = false;
                await NavigationService.NavigateAsync("/LoginPage");
            });
        }
    }
}
