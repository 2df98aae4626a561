/*
 * Fetches the user's issues for FromDate to ToDate from the support-issue service. It stamps each
 * issue with the favourite flag kept by FavoritesVehicleHelper. The issues are held in three
 * lists. ListIssueOrigin is the server result, ListIssueFound is that result after search,
 * favourite filter and sort, and ListIssue is the pages shown so far. A change of search text, the
 * favourites toggle or a new star reruns ShowFound and goes back to the first page. A picked date
 * or a reload request coming back from the detail fetches again. Date picks return through
 * SelectDateTimeEvent, subscribed in Initialize and unsubscribed in OnDestroy.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels.Issue
{
    /// <summary>
    /// The issue list (ListIssuePage, menu key "ListIssuePage"): the user's issues of a period from
    /// the server, searched, favourites only or all, shown a page at a time; a tap opens one.
    /// </summary>
    public class ListIssueViewModel : ViewModelBase
    {
        /// <summary>
        /// Sent to the date popup as PickerType and compared when the pick comes back, to tell
        /// which end of the period to set.
        /// </summary>
        private const short FromDatePicker = 1, ToDatePicker = 2;

        /// <summary>Issues shown at first and added by each load-more.</summary>
        public const int PageSize = 10;

        readonly ISupportIssueService _supportIssueService;

        /// <summary>
        /// The server result as last fetched, with the favourite flags applied.
        /// </summary>
        List<IssueFilterResponse> ListIssueOrigin = new List<IssueFilterResponse>();
        /// <summary>
        /// The filtered and sorted issues. ListIssue always holds a leading part of this list.
        /// </summary>
        List<IssueFilterResponse> ListIssueFound = new List<IssueFilterResponse>();

        public ListIssueViewModel(INavigationService navigationService, ISupportIssueService supportIssueService) : base(navigationService)
        {
            _supportIssueService = supportIssueService;
            // As the issue follow-up: from midnight six days ago up to now.
            fromDate = DateTime.Now.Date.AddDays(-6);
            // Counting today, the default span covers seven calendar days. The backing fields are
            // set directly, so no change notification is raised here.
            toDate = DateTime.Now;

            ReloadCommand = new DelegateCommand(GetListIssue);
            // The event's text is ignored and SearchedText is read instead, so the search relies
            // on SearchedText already holding the new text.
            SearchIssueCommand = new DelegateCommand<TextChangedEventArgs>(args => ShowFound());
            SelectFavoriteIssueCommand = new DelegateCommand(() => { IsSelectedFavorites = !IsSelectedFavorites; ShowFound(); });
            SetFavoriteIssueCommand = new DelegateCommand<object>(SetFavoriteIssue);
            // Can run only while fewer issues are shown than found. Each place that changes either
            // list calls RaiseCanExecuteChanged.
            LoadMoreItemsCommand = new DelegateCommand<object>(LoadMoreItems, obj => ListIssue.Count < ListIssueFound.Count);
            NavigateCommand = new DelegateCommand<ItemTappedEventArgs>(PushIssueDetailPage);
            PushToFromDateTimePageCommand = new DelegateCommand(() => SelectDate(FromDate, FromDatePicker));
            PushToEndDateTimePageCommand = new DelegateCommand(() => SelectDate(ToDate, ToDatePicker));
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = MobileResource.ListIssue_Label_Title;
            // Subscribed here, not in the constructor; OnDestroy removes it.
            EventAggregator.GetEvent<SelectDateTimeEvent>().Subscribe(UpdateDate);
            GetListIssue();
        }

        /// <summary>The detail gives back "IsReloadIssue" when the issue was cancelled.</summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only the key's presence matters; its value is never read.
            if (parameters.ContainsKey("IsReloadIssue"))
            {
                GetListIssue();
            }
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectDateTimeEvent>().Unsubscribe(UpdateDate);
            base.OnDestroy();
        }

        #region -- Public properties --

        ObservableCollection<IssueFilterResponse> listIssue = new ObservableCollection<IssueFilterResponse>();
        public ObservableCollection<IssueFilterResponse> ListIssue
        {
            get { return listIssue; }
            set { SetProperty(ref listIssue, value); }
        }

        string searchedText;
        public string SearchedText
        {
            get { return searchedText; }
            set { SetProperty(ref searchedText, value); }
        }

        bool isSelectedFavorites;
        public bool IsSelectedFavorites
        {
            get { return isSelectedFavorites; }
            set { SetProperty(ref isSelectedFavorites, value); }
        }

        DateTime fromDate;
        public DateTime FromDate
        {
            get { return fromDate; }
            set { SetProperty(ref fromDate, value); }
        }

        DateTime toDate;
        public DateTime ToDate
        {
            get { return toDate; }
            set { SetProperty(ref toDate, value); }
        }

        public DelegateCommand ReloadCommand { get; }

        public DelegateCommand<TextChangedEventArgs> SearchIssueCommand { get; }

        public DelegateCommand SelectFavoriteIssueCommand { get; }

        public DelegateCommand<object> SetFavoriteIssueCommand { get; }

        public DelegateCommand<object> LoadMoreItemsCommand { get; }

        public DelegateCommand<ItemTappedEventArgs> NavigateCommand { get; }

        public DelegateCommand PushToFromDateTimePageCommand { get; }

        public DelegateCommand PushToEndDateTimePageCommand { get; }

        #endregion

        #region -- Private helpers --

        private void GetListIssue()
        {
            RunOnBackground(async () =>
            {
                // The language sent is Vietnamese when the app language is Vietnamese and English
                // for any other language.
                return await _supportIssueService.GetListIssueByFilter(new IssueFilterRequest
                {
                    UserID = UserInfo.UserId,
                    FromDate = FromDate,
                    ToDate = ToDate,
                    SupportCategoryCode = string.Empty,
                    LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
                });
            },
            (result) =>
            {
                // Favourite flags are kept on the phone, as in the issue follow-up.
                foreach (var item in result)
                {
                    item.IsFavorites = FavoritesVehicleHelper.IsFavoritesIssue(item.Id);
                }
                // The previous result is replaced whole. ShowFound then rebuilds the found list
                // and restarts at the first page.
                ListIssueOrigin = result;
                ShowFound();
            }, autoLoading: true);
        }

        /// <summary>
        /// The issues matching the search (plate, title or request, unsigned) and, when chosen, only
        /// the favourites; favourites first, then the newest; the first page of them shows.
        /// </summary>
        private void ShowFound()
        {
            var text = SearchedText;
            // `&&` binds tighter than `||`, so each null check guards only its own field. Blank or
            // whitespace text matches every issue. In the sort, starred issues come first, newest
            // first within each group. A starred older A, a starred newer B and an unstarred
            // newest C give B, A, C.
            ListIssueFound = ListIssueOrigin
                .Where(x => string.IsNullOrWhiteSpace(text)
                            || x.VehiclePlate != null && x.VehiclePlate.UnSignContains(text)
                            || x.Title != null && x.Title.UnSignContains(text)
                            || x.ContentRequest != null && x.ContentRequest.UnSignContains(text))
                .Where(x => !IsSelectedFavorites || x.IsFavorites)
                .OrderByDescending(x => x.IsFavorites)
                .ThenByDescending(x => x.DateRequest)
                .ToList();
            // A new collection replaces the shown one, so paging starts over. With 23 found, 10
            // show, then 20 and 23 after two load-mores, and the command then turns off.
            ListIssue = ListIssueFound.Take(PageSize).ToObservableCollection();
            LoadMoreItemsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>Adds the next page of the issues found; the list shows its spinner meanwhile.</summary>
        private void LoadMoreItems(object obj)
        {
            // The parameter is the list view only when the view passes it. Without it, the spinner
            // is simply not touched.
            var list = obj as SfListView;
            if (list != null)
            {
                list.IsBusy = true;
            }
            // Skip(ListIssue.Count) works only because ListIssue is always the first items of
            // ListIssueFound in the same order.
            foreach (var item in ListIssueFound.Skip(ListIssue.Count).Take(PageSize).ToList())
            {
                ListIssue.Add(item);
            }
            if (list != null)
            {
                list.IsBusy = false;
            }
            LoadMoreItemsCommand.RaiseCanExecuteChanged();
        }

        private void SetFavoriteIssue(object obj)
        {
            SafeExecute(() =>
            {
                if (obj is IssueFilterResponse issue)
                {
                    // Flips the local flag and updates the helper by id. GetListIssue later reads
                    // the flag back from the helper, so the two are changed together. ShowFound
                    // then re-sorts, so a newly starred issue moves to the top and the list goes
                    // back to its first page.
                    issue.IsFavorites = !issue.IsFavorites;
                    FavoritesVehicleHelper.UpdateFavoritesIssue(issue.Id);
                    ShowFound();
                }
            });
        }

        private void PushIssueDetailPage(ItemTappedEventArgs args)
        {
            SafeExecute(async () =>
            {
                if (args?.ItemData is IssueFilterResponse issue)
                {
                    // Opened without modal navigation, so the detail is pushed onto the current
                    // stack.
                    await NavigationService.NavigateAsync("IssueDetailPage", new NavigationParameters { { "Issue", issue } }, useModalNavigation: false);
                }
            });
        }

        private void SelectDate(DateTime value, short pickerType)
        {
            SafeExecute(async () =>
            {
                // The popup gets the current value and the picker code. The chosen date comes back
                // through SelectDateTimeEvent to UpdateDate.
                await NavigationService.NavigateAsync("SelectDateTimeCalendarPopup", new NavigationParameters
                {
                    { "DataPicker", value },
                    { "PickerType", pickerType }
                });
            });
        }

        /// <summary>A date picked asks the server again for the new period.</summary>
        private void UpdateDate(PickerDateTimeResponse response)
        {
            // A pick whose PickerType is neither code returns early, with no date changed and no
            // fetch.
            if (response.PickerType == FromDatePicker)
            {
                FromDate = response.Value;
            }
            else if (response.PickerType == ToDatePicker)
            {
                ToDate = response.Value;
            }
            else
            {
                return;
            }
            // Fetches again for the new period, which also resets the shown page through
            // ShowFound.
            GetListIssue();
        }

        #endregion
    }
}
