/*
 * Loads the company's paper history records page by page from IPaperService and exposes them for
 * binding. Each change to the search reloads page 1: typed plate text, a paper type returned
 * through navigation, or a date coming back on SelectDateEvent. The load-more command instead
 * appends the next page to the earlier results. Load keeps pageIndex and ListPaperAfterSearch in
 * step: pageIndex moves only after a page arrives, and load-more stops once a page comes back
 * short. The date subscription made in Initialize is removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// PaperHistoriesPage's view model: the records of the company's vehicle papers, searched by plate,
    /// paper type (SelectPaperTypePage goes back with it as "PaperType") and the dates they were made or
    /// changed; more are loaded page by page as the list scrolls.
    /// </summary>
    public class PaperHistoriesViewModel : ViewModelBase
    {
        /// <summary>
        /// Used both as the request's page size and in Load's short-page test, so changing it
        /// changes both.
        /// </summary>
        private const int PageSize = 20;

        /// <summary>
        /// Tags sent to the calendar page and matched again in UpdateDate to tell which date came
        /// back.
        /// </summary>
        private const int FromDatePicker = 1, ToDatePicker = 2;

        private readonly IPaperService paperService;

        /// <summary>
        /// The 1-based number of the last page loaded; a new search sets it back to 1.
        /// </summary>
        private int pageIndex = 1;

        /// <summary>
        /// Stays 0 until a paper type comes back in OnNavigatedTo, and is sent as it is.
        /// </summary>
        private int paperCategoryId;

        public PaperHistoriesViewModel(INavigationService navigationService, IPaperService paperService) : base(navigationService)
        {
            this.paperService = paperService;
            // The event arguments are ignored; Load reads the bound SearchedText, so every text
            // change reloads from page 1.
            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(_ => SafeExecute(() => Load(false)));
            SelectPaperTypeCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("BaseNavigationPage/SelectPaperTypePage", null, true, true)));
            // The current value is passed so the calendar opens on it.
            SelectFromDateCommand = new DelegateCommand(() => SelectDate(FromDate, FromDatePicker));
            SelectToDateCommand = new DelegateCommand(() => SelectDate(ToDate, ToDatePicker));
            LoadMoreItemsCommand = new DelegateCommand(() => SafeExecute(() => Load(true)));
        }

        public ICommand SearchVehicleCommand { get; }

        public ICommand SelectPaperTypeCommand { get; }

        public ICommand SelectFromDateCommand { get; }

        public ICommand SelectToDateCommand { get; }

        public ICommand LoadMoreItemsCommand { get; }

        private string searchedText;
        public string SearchedText
        {
            get => searchedText;
            set => SetProperty(ref searchedText, value);
        }

        private string paperTypeName = string.Empty;
        public string PaperTypeName
        {
            get => paperTypeName;
            set => SetProperty(ref paperTypeName, value);
        }

        /// <summary>
        /// The search window starts as the 30 days up to today.
        /// </summary>
        private DateTime fromDate = DateTime.Today.AddDays(-30);
        public DateTime FromDate
        {
            get => fromDate;
            set => SetProperty(ref fromDate, value);
        }

        private DateTime toDate = DateTime.Today;
        public DateTime ToDate
        {
            get => toDate;
            set => SetProperty(ref toDate, value);
        }

        private ObservableCollection<PaperHistoryResponse> listPaperDisplay = new ObservableCollection<PaperHistoryResponse>();
        public ObservableCollection<PaperHistoryResponse> ListPaperDisplay
        {
            get => listPaperDisplay;
            set => SetProperty(ref listPaperDisplay, value);
        }

        /// <summary>The records found by the last search (the empty-list notice follows it).</summary>
        private List<PaperHistoryResponse> listPaperAfterSearch = new List<PaperHistoryResponse>();
        public List<PaperHistoryResponse> ListPaperAfterSearch
        {
            get => listPaperAfterSearch;
            set => SetProperty(ref listPaperAfterSearch, value);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The calendar answers through this event rather than through navigation parameters.
            EventAggregator.GetEvent<SelectDateEvent>().Subscribe(UpdateDate);
            SafeExecute(() => Load(false));
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.TryGetValue("PaperType", out PaperCategoryResponse paperType))
            {
                paperCategoryId = paperType.PaperCategoryId;
                PaperTypeName = paperType.PaperName;
                SafeExecute(() => Load(false));
            }
        }

        public override void OnDestroy()
        {
            // Pairs with the Subscribe in Initialize so a destroyed view model stops receiving
            // picked dates.
            EventAggregator.GetEvent<SelectDateEvent>().Unsubscribe(UpdateDate);
            base.OnDestroy();
        }

        private void SelectDate(DateTime date, int pickerType)
        {
            SafeExecute(async () => await NavigationService.NavigateAsync("SelectDateCalendar", new NavigationParameters
            {
                { "DataPicker", date },
                { "PickerType", pickerType }
            }));
        }

        private void UpdateDate(PickerDateResponse picked)
        {
            // The result's tag picks the field, and .Date drops any time part; an unknown tag
            // returns without reloading.
            if (picked.PickerType == FromDatePicker)
            {
                FromDate = picked.Value.Date;
            }
            else if (picked.PickerType == ToDatePicker)
            {
                ToDate = picked.Value.Date;
            }
            else
            {
                return;
            }
            SafeExecute(() => Load(false));
        }

        /// <summary>The first page of a new search, or the next page of the current one.</summary>
        private async Task Load(bool more)
        {
            // A short last page ends paging. With pageIndex 2 and 35 records, 35 < 40 blocks
            // further calls; with 40 records, page 3 is requested.
            if (more && (IsBusy || ListPaperAfterSearch.Count < pageIndex * PageSize))
            {
                return;
            }
            IsBusy = true;
            try
            {
                var index = more ? pageIndex + 1 : 1;
                // A null answer counts as an empty page, so pageIndex still advances.
                var page = await paperService.GetListPaperHistory(new PaperHistoryRequest
                {
                    CompanyID = CurrentComanyID,
                    VehiclePlate = SearchedText,
                    PaperCategoryId = paperCategoryId,
                    FromDate = FromDate,
                    ToDate = ToDate,
                    LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                    PageIndex = index,
                    PageSize = PageSize
                }) ?? new List<PaperHistoryResponse>();
                // Set only after the call returns, so a failed request leaves the page number as
                // it was.
                pageIndex = index;
                // A new list instance is built, rather than adding to the old one, so SetProperty
                // sees a different reference and raises the change.
                var found = more ? new List<PaperHistoryResponse>(ListPaperAfterSearch) : new List<PaperHistoryResponse>();
                found.AddRange(page);
                ListPaperAfterSearch = found;
                // The display collection is rebuilt from all records so far, not appended to.
                ListPaperDisplay = new ObservableCollection<PaperHistoryResponse>(found);
            }
            finally
            {
                // Cleared even when the request throws, or load-more would stay blocked.
                IsBusy = false;
            }
        }
    }
}
