/*
 * Lists the languages from the language service and sends the code of the tapped one to the
 * ChangeLanguage route. The list is filled once, in Initialize, and each tap on an item starts the
 * navigation.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>The languages the app is offered in; choosing one shows the app again in it.</summary>
    public class LanguagePageViewModel : ViewModelBaseLogin
    {
        private readonly ILanguageService languageService;

        public LanguagePageViewModel(INavigationService navigationService, ILanguageService languageService) : base(navigationService)
        {
            this.languageService = languageService;
            SelectedCommand = new DelegateCommand<ItemTappedEventArgs>(Selected);
        }

        public string Title => MobileResource.Settings_Label_SettingLanguage;

        /// <summary>
        /// One collection that is cleared and refilled in place, so the bound list sees the change
        /// without the property being replaced.
        /// </summary>
        public ObservableCollection<LanguageRespone> LanguageResponeCollection { get; } = new ObservableCollection<LanguageRespone>();

        public ICommand SelectedCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            RunOnBackground(async () => await languageService.GetAllLanguageType(), languages =>
            {
                LanguageResponeCollection.Clear();
                // A null result leaves the list empty.
                foreach (var language in languages ?? new System.Collections.Generic.List<LanguageRespone>())
                {
                    LanguageResponeCollection.Add(language);
                }
            }, showLoading: true);
        }

        /// <summary>ChangeLanguage switches the texts, then opens the page the user came from anew.</summary>
        private void Selected(ItemTappedEventArgs args)
        {
            // A null argument, or a tapped item that is not a LanguageRespone, does nothing.
            if (args?.ItemData is LanguageRespone language)
            {
                // The leading slash makes the navigation absolute, so it replaces the navigation
                // stack instead of pushing onto it.
                SafeExecute(async () => await NavigationService.NavigateAsync("/ChangeLanguage", new NavigationParameters { { "Language", language.CodeName } }));
            }
        }
    }
}
