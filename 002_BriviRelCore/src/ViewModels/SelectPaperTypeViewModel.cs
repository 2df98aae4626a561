/*
 * Fetches the company's paper categories in the background, in Vietnamese or English depending on
 * the app language, and keeps them as the full list. The shown list is the part of that list
 * matching the search text. Search runs once after the load and again on each text change, each
 * time filtering the full list. A tap goes back with the tapped category as "PaperType".
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>SelectPaperTypePage's view model: the kinds of papers, searched by name; a tap goes back with the kind as "PaperType".</summary>
    public class SelectPaperTypeViewModel : ViewModelBase
    {
        private readonly IPaperService paperService;

        /// <summary>
        /// The full list as loaded. The shown list is rebuilt from it on each search and never
        /// filtered in place.
        /// </summary>
        private List<PaperCategoryResponse> listPapers = new List<PaperCategoryResponse>();

        public SelectPaperTypeViewModel(INavigationService navigationService, IPaperService paperService) : base(navigationService)
        {
            this.paperService = paperService;
            // The event arguments are ignored, because Search reads SearchedText. The typed text
            // therefore reaches the search only through the binding of that property.
            SearchPapersTypeCommand = new DelegateCommand<TextChangedEventArgs>(_ => Search());
            SelectPaperCommand = new DelegateCommand<ItemTappedEventArgs>(SelectPaper);
        }

        public ICommand SearchPapersTypeCommand { get; }

        public ICommand SelectPaperCommand { get; }

        /// <summary>Whether the search box shows (the page binds its IsVisible to it).</summary>
        private bool hiddenSearch = true;
        public bool HiddenSearch
        {
            get => hiddenSearch;
            set => SetProperty(ref hiddenSearch, value);
        }

        private string searchedText;
        public string SearchedText
        {
            get => searchedText;
            set => SetProperty(ref searchedText, value);
        }

        private ObservableCollection<PaperCategoryResponse> listPapersDisplay = new ObservableCollection<PaperCategoryResponse>();
        public ObservableCollection<PaperCategoryResponse> ListPapersDisplay
        {
            get => listPapersDisplay;
            set => SetProperty(ref listPapersDisplay, value);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The Vietnamese code is sent only when the app language is Vietnamese; any other
            // language asks for English.
            RunOnBackground(async () => await paperService.GetListPaperCategory(CurrentComanyID, (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)), papers =>
            {
                listPapers = papers ?? new List<PaperCategoryResponse>();
                // Searching right after the load applies any text typed while the list was
                // loading.
                Search();
            });
        }

        private void Search()
        {
            var text = SearchedText;
            // Empty or white-space text shows every category; otherwise only names that
            // UnSignContains the text are shown.
            ListPapersDisplay = (string.IsNullOrWhiteSpace(text) ? listPapers : listPapers.Where(x => x.PaperName.UnSignContains(text))).ToObservableCollection();
        }

        private void SelectPaper(ItemTappedEventArgs args)
        {
            if (args?.ItemData is PaperCategoryResponse paper)
            {
                SafeExecute(async () => await NavigationService.GoBackAsync(new NavigationParameters { { "PaperType", paper } }, true, true));
            }
        }
    }
}
