using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Shown while the language changes: sets Settings.CurrentLanguage (and with it the string
    /// table's culture), then opens sign-in again, whose texts are read in the new language.
    /// </summary>
    public class ChangeLanguageViewModel : ViewModelBaseLogin
    {
        public ChangeLanguageViewModel(INavigationService navigationService) : base(navigationService) { }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.TryGetValue("Language", out string language) && !string.IsNullOrEmpty(language))
            {
                Settings.CurrentLanguage = language;
            }
            SafeExecute(async () => await NavigationService.NavigateAsync("/LoginPage"));
        }
    }
}
