/*
 * Drives a customer-support screen with two lists: support tickets fetched from
 * ISupportIssueService and shown in three status tabs, and support categories the user can open.
 * Each fetch stores the full result in an "Origin" list, and tab switching, text search and
 * favourite re-sorting derive the bound ObservableCollection from it without refetching. The issue
 * filter criteria (vehicle groups, category, vehicle, date range) live in fields that go to the
 * filter page as navigation parameters and come back through OnNavigatedTo, which then refetches.
 * The category list routes each tap by its Code to a request page, a hotline call or a detail
 * page, and three shortcut commands open pages only after an access-right check.
 */
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using BriviRel.Service;
using BriviRel.Core.Resources;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Bindable state for the support screen; VehicleGroups, UserInfo, RunOnBackground, SafeExecute
    /// and CheckPermision come from ViewModelBase.
    /// </summary>
    public class SupportIssueViewModel : ViewModelBase
    {
        /// <summary>
        /// Source of both the issue list and the support category list; assigned once in the
        /// constructor.
        /// </summary>
        readonly ISupportIssueService _supportIssueService;

        /// <summary>
        /// Public backing fields; writing them directly skips the SetProperty call in the matching
        /// properties, so bound views would not refresh.
        /// </summary>
        public int waitingProcessIssueCount = 0;
        public int processingIssueCount = 0;

        /// <summary>
        /// Current filter criteria, sent to IssueFilterPage and overwritten when it navigates back
        /// with all six parameters.
        /// </summary>
        List<VehicleGroupModel> ListSelectedVehicleGroup;
        DateTime SelectedFromDate;
        DateTime SelectedToDate;
        Vehicle SelectedVehicle;
        SupportCategoryResponse SelectedSupportCategory;

        /// <summary>
        /// Set to 1 on an IsReloadIssue return; PushIssueTypeTab does not update it.
        /// </summary>
        public int selectedIndexTab = 0;
        /// <summary>
        /// Backs SearchedText; neither search method reads it, they use the TextChangedEventArgs
        /// value.
        /// </summary>
        public string searchedText;
        ObservableCollection<IssueFilterResponse> listIssue;
        /// <summary>
        /// Full, unfiltered result of the last issue fetch; tabs and search filter from here, so it
        /// must be replaced only as a whole in GetListIssue.
        /// </summary>
        List<IssueFilterResponse> ListIssueOrigin;
        ObservableCollection<SupportCategoryResponse> listSupportCategory;
        /// <summary>
        /// Category list sorted by OrderNo; search filters from it and restores it when the text is
        /// cleared.
        /// </summary>
        public List<SupportCategoryResponse> ListSupportCategoryOrigin;
        /// <summary>
        /// Shared by SearchSupport and SearchIssue, so a keystroke in either box cancels the
        /// pending search of the other too.
        /// </summary>
        CancellationTokenSource cts;

        /// <summary>
        /// False for users that UserHelper.isSpecialUser flags, which hides the
        /// assign-vehicle-group entry.
        /// </summary>
        bool isVisibleAssignVehicleGroup;

        /// <summary>
        /// Only sets up defaults and commands; no data is loaded until Initialize runs.
        /// </summary>
        public SupportIssueViewModel(INavigationService navigationService, ISupportIssueService supportIssueService) : base(navigationService)
        {
            ListSelectedVehicleGroup = new List<VehicleGroupModel>();
            // Default range covers seven calendar days: if now is day 10 at 14:00, FromDate is day
            // 4 at 00:00 and ToDate is day 10 at 14:00.
            SelectedFromDate = DateTime.Now.Date.AddDays(-6);
            SelectedToDate = DateTime.Now;
            // VehicleId 0 with the "All" label acts as the no-vehicle-filter choice.
            SelectedVehicle = new Vehicle() { VehicleId = 0, PrivateCode = MobileResource.Common_Label_All };
            // An empty Code is what GetListIssue sends as the category when no category is chosen.
            SelectedSupportCategory = new SupportCategoryResponse { Code = string.Empty, Name = MobileResource.Common_Label_All };

            // The waiting tab starts highlighted (#67DBFF) and the other two grey (#D2D2D2),
            // matching the list GetListIssue shows first.
            backColorWaitingProcessIssueTab = Color.FromHex("#67DBFF");
            backColorProcessingIssueTab = Color.FromHex("#D2D2D2");
            backColorCompleteIssueTab = Color.FromHex("#D2D2D2");

            listIssue = new ObservableCollection<IssueFilterResponse>();
            ListIssueOrigin = new List<IssueFilterResponse>();
            listSupportCategory = new ObservableCollection<SupportCategoryResponse>();
            ListSupportCategoryOrigin = new List<SupportCategoryResponse>();

            _supportIssueService = supportIssueService;
            // Commands are bound by the view; each handler below runs its work through SafeExecute
            // or RunOnBackground.
            PushIssueTypeTabCommand = new DelegateCommand<object>(PushIssueTypeTab);
            PushIssueFilterPageCommand = new DelegateCommand(PushIssueFilterPage);
            PushIssueDetailPageCommand = new DelegateCommand<ItemTappedEventArgs>(PushIssueDetailPage);
            FavouriteIssueCommand = new DelegateCommand<object>(FavouriteIssue);
            FilterIssueCommand = new DelegateCommand(FilterIssue);
            SearchSupportCommand = new DelegateCommand<TextChangedEventArgs>(SearchSupport);
            SearchIssueCommand = new DelegateCommand<TextChangedEventArgs>(SearchIssue);
            PushSupportDetailPageCommand = new DelegateCommand<object>(PushSupportDetailPage);
            PushAssignVehicleGroupPageCommand = new DelegateCommand(PushAssignVehicleGroupPage);
            PushDownloadVideoPageCommand = new DelegateCommand(PushDownloadVideoPage);
            PushChangeCameraChannelPageCommand = new DelegateCommand(PushChangeCameraChannelPage);
        }

        /// <summary>
        /// Runs the first load: the issue fetch and the category fetch are both started here, each
        /// filling its own lists when its call returns.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Evaluated once per page initialization, so a change of UserInfo later does not
            // update the visibility.
            IsVisibleAssignVehicleGroup = !UserHelper.isSpecialUser(UserInfo);
            Title = "Hỗ trợ khách hàng";
            GetListIssue();
            GetListSupportCatergory();
        }

        /// <summary>
        /// Handles returns to this page: a full filter result from IssueFilterPage, or a plain
        /// reload request.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // All six keys must be present with the expected types; if any is missing or mistyped,
            // no filter value is changed and only the IsReloadIssue branch is tried. "FromDate "
            // and "ToDate " include a trailing space and must match PushIssueFilterPage exactly.
            if (parameters.ContainsKey("VehicleGroups") &&
                parameters.TryGetValue("VehicleGroups", out int[] pVehicleGroups) &&
                parameters.ContainsKey("SupportCategory") &&
                parameters.TryGetValue("SupportCategory", out SupportCategoryResponse pSupportCategory) &&
                parameters.ContainsKey("Vehicle") &&
                parameters.TryGetValue("Vehicle", out Vehicle pSelectedVehicle) &&
                parameters.ContainsKey("FromDate ") &&
                parameters.TryGetValue("FromDate ", out DateTime pFromDate) &&
                parameters.ContainsKey("ToDate ") &&
                parameters.TryGetValue("ToDate ", out DateTime pToDate) &&
                parameters.ContainsKey("VehicleGroupFull") &&
                parameters.TryGetValue("VehicleGroupFull", out List<VehicleGroupModel> pListSelectedVehicleGroup))
            {
                VehicleGroups = pVehicleGroups;
                SelectedSupportCategory = pSupportCategory;
                SelectedVehicle = pSelectedVehicle;
                SelectedFromDate = pFromDate;
                ListSelectedVehicleGroup = pListSelectedVehicleGroup;
                SelectedToDate = pToDate;

                // Refetch with the new criteria; GetListIssue resets the view to the waiting tab.
                GetListIssue();
            }
            else if (parameters.ContainsKey("IsReloadIssue"))
            {
                // GetListIssue below still shows the waiting-process list and highlights its tab,
                // whatever this index is.
                SelectedIndexTab = 1;
                GetListIssue();
            }
        }

        #region -- Public properties --

        /// <summary>
        /// Count of waiting issues from the last fetch, set only by GetListIssue; search and tab
        /// changes leave it as is.
        /// </summary>
        public int WaitingProcessIssueCount
        {
            get { return waitingProcessIssueCount; }
            set { SetProperty(ref waitingProcessIssueCount, value); }
        }

        public int ProcessingIssueCount
        {
            get { return processingIssueCount; }
            set { SetProperty(ref processingIssueCount, value); }
        }

        /// <summary>
        /// Bound tab index; nothing in this class reads it back.
        /// </summary>
        public int SelectedIndexTab
        {
            get { return selectedIndexTab; }
            set { SetProperty(ref selectedIndexTab, value); }
        }

        public string SearchedText
        {
            get { return searchedText; }
            set { SetProperty(ref searchedText, value); }
        }

        Color backColorWaitingProcessIssueTab;
        public Color BackColorWaitingProcessIssueTab
        {
            get { return backColorWaitingProcessIssueTab; }
            set { SetProperty(ref backColorWaitingProcessIssueTab, value); }
        }

        Color backColorProcessingIssueTab;
        public Color BackColorProcessingIssueTab
        {
            get { return backColorProcessingIssueTab; }
            set { SetProperty(ref backColorProcessingIssueTab, value); }
        }

        Color backColorCompleteIssueTab;
        public Color BackColorCompleteIssueTab
        {
            get { return backColorCompleteIssueTab; }
            set { SetProperty(ref backColorCompleteIssueTab, value); }
        }

        /// <summary>
        /// Whatever subset of ListIssueOrigin is on screen: a status tab, a search result or a
        /// re-sorted copy.
        /// </summary>
        public ObservableCollection<IssueFilterResponse> ListIssue
        {
            get { return listIssue; }
            set { SetProperty(ref listIssue, value); }
        }

        /// <summary>
        /// Filtered view of ListSupportCategoryOrigin shown in the category list.
        /// </summary>
        public ObservableCollection<SupportCategoryResponse> ListSupportCategory
        {
            get { return listSupportCategory; }
            set { SetProperty(ref listSupportCategory, value); }
        }

        public bool IsVisibleAssignVehicleGroup
        {
            get { return isVisibleAssignVehicleGroup; }
            set { SetProperty(ref isVisibleAssignVehicleGroup, value); }
        }

        /// <summary>
        /// Receives the tab number as a string parameter ("1", "2" or "3").
        /// </summary>
        public DelegateCommand<object> PushIssueTypeTabCommand { get; set; }

        public DelegateCommand FilterIssueCommand { get; set; }

        public DelegateCommand<ItemTappedEventArgs> PushIssueDetailPageCommand { get; set; }

        public DelegateCommand<object> FavouriteIssueCommand { get; set; }

        public DelegateCommand PushIssueFilterPageCommand { get; set; }

        public DelegateCommand<TextChangedEventArgs> SearchSupportCommand { get; set; }
        public DelegateCommand<TextChangedEventArgs> SearchIssueCommand { get; set; }

        public DelegateCommand<object> PushSupportDetailPageCommand { get; set; }

        public DelegateCommand PushAssignVehicleGroupPageCommand { get; set; }

        public DelegateCommand PushDownloadVideoPageCommand { get; set; }

        public DelegateCommand PushChangeCameraChannelPageCommand { get; set; }

        #endregion 

        #region -- Private helpers --

        /// <summary>
        /// Debounced category search: every keystroke cancels the previous pending search and waits
        /// 500 before filtering, so only the last text typed within that window reaches the list.
        /// </summary>
        void SearchSupport(TextChangedEventArgs args)
        {
            // Cancelling makes the pending Task.Delay throw instead of completing, so that search
            // never filters or updates the list.
            if (cts != null)
            {
                cts.Cancel(true);
            }

            // A fresh source per keystroke; the lambda reads the cts field when it runs, not a
            // copy taken here.
            cts = new CancellationTokenSource();
            RunOnBackground(async () =>
            {
                // Both delegates run only if this delay completes without cancellation.
                await Task.Delay(500, cts.Token);

                // Blank or whitespace text restores every category, as a new list copied from the
                // origin.
                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                { 
                    return ListSupportCategoryOrigin.ToList();
                }
                var result = ListSupportCategoryOrigin;
                // UnSignContains does the match; categories with a null Name are never returned by
                // a non-blank search.
                return result.FindAll(x => x.Name != null && x.Name.UnSignContains(args.NewTextValue));
            },
            (response) =>
            {
                ListSupportCategory = response.ToObservableCollection();
            });
        }

        /// <summary>
        /// Same debounce pattern as SearchSupport, applied to issues and sharing its cancellation
        /// source.
        /// </summary>
        void SearchIssue(TextChangedEventArgs args)
        {
            if (cts != null)
            {
                cts.Cancel(true);
            }

            cts = new CancellationTokenSource();
            RunOnBackground(async () =>
            {
                // A keystroke arriving within the 500 delay cancels this run before any filtering.
                await Task.Delay(500, cts.Token);

                // Clearing the text shows every issue from ListIssueOrigin, across all three
                // statuses, not only the tab last selected.
                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                {
                    return ListIssueOrigin.ToList();
                }

                var result = ListIssueOrigin;
                // && binds tighter than ||, so an issue matches if its non-null VehiclePlate or
                // its non-null Title contains the text.
                return result.FindAll(x => x.VehiclePlate != null && x.VehiclePlate.UnSignContains(args.NewTextValue) || 
                                            x.Title != null && x.Title.UnSignContains(args.NewTextValue));
            },
            (response) =>
            {
                ListIssue = response.ToObservableCollection();
            });
        }

        /// <summary>
        /// Switches the visible status tab: the chosen tab gets #67DBFF, the other two #D2D2D2, and
        /// ListIssue is rebuilt from ListIssueOrigin.
        /// </summary>
        void PushIssueTypeTab(object obj)
        {
            SafeExecute(() =>
            {
                if (obj != null)
                {
                    var text = obj as string;
                    if (text != null)
                    {
                        // A non-numeric string makes int.Parse throw inside SafeExecute; numbers
                        // other than 1 to 3 change nothing.
                        var value = int.Parse(text);
                        // 1 shows WaitingProcess, 2 Processing, 3 Done.
                        if (value == 1)
                        {
                            BackColorWaitingProcessIssueTab = Color.FromHex("#67DBFF");
                            BackColorProcessingIssueTab = Color.FromHex("#D2D2D2");
                            BackColorCompleteIssueTab = Color.FromHex("#D2D2D2");

                            // Favourites come first, then newest request: with A (favourite, day
                            // 1), B (not favourite, day 5), C (favourite, day 3) the order is C,
                            // A, B.
                            ListIssue = ListIssueOrigin
                                .Where(x => x.TicketStatus == IssueStatusType.WaitingProcess)
                                .OrderByDescending(x => x.IsFavorites)
                                .ThenByDescending(x => x.DateRequest)
                                .ToObservableCollection();
                        }
                        else if (value == 2)
                        {
                            BackColorProcessingIssueTab = Color.FromHex("#67DBFF");
                            BackColorWaitingProcessIssueTab = Color.FromHex("#D2D2D2");
                            BackColorCompleteIssueTab = Color.FromHex("#D2D2D2");

                            ListIssue = ListIssueOrigin
                                .Where(x => x.TicketStatus == IssueStatusType.Processing)
                                .OrderByDescending(x => x.IsFavorites)
                                .ThenByDescending(x => x.DateRequest)
                                .ToObservableCollection();
                        }
                        else if (value == 3)
                        {
                            BackColorCompleteIssueTab = Color.FromHex("#67DBFF");
                            BackColorWaitingProcessIssueTab = Color.FromHex("#D2D2D2");
                            BackColorProcessingIssueTab = Color.FromHex("#D2D2D2");

                            ListIssue = ListIssueOrigin
                                .Where(x => x.TicketStatus == IssueStatusType.Done)
                                .OrderByDescending(x => x.IsFavorites)
                                .ThenByDescending(x => x.DateRequest)
                                .ToObservableCollection();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Opens the filter page modally with the current criteria so it can show them and return
        /// them edited to OnNavigatedTo.
        /// </summary>
        void PushIssueFilterPage()
        {
            SafeExecute(async () =>
            {
                // These six keys and their value types must stay in step with the checks in
                // OnNavigatedTo, or the returned filter is ignored.
                var navigationParams = new NavigationParameters
                {
                    { "VehicleGroups", VehicleGroups },
                    { "SupportCategory", SelectedSupportCategory },
                    { "Vehicle", SelectedVehicle },
                    { "FromDate ", SelectedFromDate },
                    { "ToDate ", SelectedToDate },
                    { "VehicleGroupFull", ListSelectedVehicleGroup }
                };

                await NavigationService.NavigateAsync("NavigationPage/IssueFilterPage", navigationParams, useModalNavigation: true);
            });
        }

        /// <summary>
        /// Fetches issues for the current filter; the second delegate receives the list returned by
        /// the first.
        /// </summary>
        private void GetListIssue()
        {
            RunOnBackground(async () =>
            {
                // An empty SupportCategoryCode is sent when the default "All" category is
                // selected.
                var request = new IssueFilterRequest
                {
                    UserID = UserInfo.UserId,
                    VehicleGroup = VehicleGroups,
                    SupportCategoryCode = SelectedSupportCategory.Code,
                    FromDate = SelectedFromDate,
                    ToDate = SelectedToDate,
                    LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
                };

                // The result is used directly in the callback, so a null list would fail in the
                // foreach there.
                return await _supportIssueService.GetListIssueByFilter(request);
            },
            (result) =>
            {
                // Favourite flags are kept on the device through FavoritesVehicleHelper and
                // reapplied to every fetched issue by Id.
                foreach (var item in result)
                {
                    item.IsFavorites = FavoritesVehicleHelper.IsFavoritesIssue(item.Id);
                }

                // Replaced only after the favourite flags are set, so later tab switches and
                // searches see them.
                ListIssueOrigin = result;

                // Every fetch returns the view to the waiting tab, including after a filter change
                // or an IsReloadIssue return.
                BackColorWaitingProcessIssueTab = Color.FromHex("#67DBFF");
                BackColorProcessingIssueTab = Color.FromHex("#D2D2D2");
                BackColorCompleteIssueTab = Color.FromHex("#D2D2D2");
                ListIssue = ListIssueOrigin
                                .Where(x => x.TicketStatus == IssueStatusType.WaitingProcess)
                                .OrderByDescending(x => x.IsFavorites)
                                .ThenByDescending(x => x.DateRequest)
                                .ToObservableCollection();

                // ListIssue holds only waiting issues at this point, so its count is the waiting
                // count.
                WaitingProcessIssueCount = ListIssue.Count();
                // Counted from the full origin list, because ListIssue holds only the waiting
                // ones.
                ProcessingIssueCount = ListIssueOrigin.Count(x => x.TicketStatus == IssueStatusType.Processing);

            }, autoLoading: true);
        }

        /// <summary>
        /// Loads support categories in the current app language and keeps them ordered by OrderNo.
        /// </summary>
        void GetListSupportCatergory()
        {
            //Get data
            RunOnBackground(async () =>
            {
                var languageId = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English);
                return await _supportIssueService.GetListSupportCategory(languageId);
            },
            (result) =>
            {
                // The sorted list is the base that SearchSupport filters from and restores.
                ListSupportCategoryOrigin = result.OrderBy(x => x.OrderNo).ToList();
                ListSupportCategory = ListSupportCategoryOrigin.ToObservableCollection();
            }, autoLoading: true);
        }

        /// <summary>
        /// Refetches with the criteria already held in the fields.
        /// </summary>
        void FilterIssue()
        {
            SafeExecute(() => 
            {
                GetListIssue();
            });
        }

        /// <summary>
        /// Toggles an issue's favourite mark in the visible list and in the stored favourites, then
        /// re-sorts what is shown.
        /// </summary>
        void FavouriteIssue(object obj)
        {
            SafeExecute(() =>
            {
                if (obj != null)
                {
                    var issue = obj as IssueFilterResponse;
                    if (issue != null)
                    {
                        // Looked up by Id in the visible list only; an issue not currently shown
                        // is ignored.
                        var itemSource = ListIssue.FirstOrDefault(x => x.Id == issue.Id);

                        if (itemSource != null)
                        {
                            // The new value is the opposite of the tapped item's flag, and
                            // UpdateFavoritesIssue is then called with the same Id.
                            itemSource.IsFavorites = !issue.IsFavorites;
                            FavoritesVehicleHelper.UpdateFavoritesIssue(issue.Id);

                            // Moves the item into its new place: newly favourited issues rise to
                            // the top of the current tab.
                            ReSortIssue();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Re-sorts only what is shown, keeping the current tab or search filter instead of
        /// rebuilding from ListIssueOrigin.
        /// </summary>
        private void ReSortIssue()
        {
            ListIssue = ListIssue
                        .OrderByDescending(x => x.IsFavorites)
                        .ThenByDescending(x => x.DateRequest)
                        .ToObservableCollection();
        }

        /// <summary>
        /// Opens the tapped issue's detail page on the normal stack; taps on anything but an
        /// IssueFilterResponse do nothing.
        /// </summary>
        void PushIssueDetailPage(ItemTappedEventArgs args)
        {
            SafeExecute(async () =>
            {
                var issue = args.ItemData as IssueFilterResponse;
                if (issue != null)
                {
                    if (issue != null)
                    {
                        var navigationParams = new NavigationParameters
                        {
                            { "Issue", issue }
                        };

                        await NavigationService.NavigateAsync("IssueDetailPage", navigationParams, useModalNavigation: false);
                    }
                }
            });
        }

        /// <summary>
        /// Routes a tapped category by its Code, compared with the description strings of
        /// SupportCategoryEnum values.
        /// </summary>
        private void PushSupportDetailPage(object obj)
        {
            SafeExecute(async () =>
            {
                var support = obj as SupportCategoryResponse;
                if (support != null)
                {
                    if (support != null)
                    {
                        NavigationParameters navigationParams = new NavigationParameters();
                        // These five categories open the request form with an empty SupportDetail
                        // and IsFromMainPage false.
                        if (support.Code == SupportCategoryEnum.Request.ToDescription() || 
                            support.Code == SupportCategoryEnum.Suggestions.ToDescription() || 
                            support.Code == SupportCategoryEnum.Warranty.ToDescription() ||
                            support.Code == SupportCategoryEnum.FixSeat.ToDescription() ||
                            support.Code == SupportCategoryEnum.LockCar.ToDescription())
                        {
                            navigationParams = new NavigationParameters
                            {
                                { "Support", support },
                                { "SupportDetail", string.Empty },
                                { "IsFromMainPage", false }
                            };

                            await NavigationService.NavigateAsync("SupportRequestPage", navigationParams, useModalNavigation: false);
                        }
                        else if (support.Code == SupportCategoryEnum.CallHotLine.ToDescription())
                        {
                            // The hotline category does not navigate; it calls the inherited
                            // CallHotLine.
                            CallHotLine();
                        }
                        else
                        {
                            // Every other code, including ones not in SupportCategoryEnum, opens
                            // the generic detail page.
                            navigationParams = new NavigationParameters
                            {
                                { "Support", support }
                            };

                            await NavigationService.NavigateAsync("SupportDetailPage", navigationParams, useModalNavigation: false);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Opens the vehicle-group assignment flow modally only if the user holds
        /// Vehicle_Setting_Gan_Nhom_Xe; otherwise shows an error with 5000 as its second argument.
        /// </summary>
        private void PushAssignVehicleGroupPage()
        {
            SafeExecute(async () =>
            {
                // The page is opened with no navigation parameters.
                if(CheckPermision((int)AccessRights.Vehicle_Setting_Gan_Nhom_Xe))
                {
                    await NavigationService.NavigateAsync("NavigationPage/ChangeVehiceGroupSelectVehiclePage", null, useModalNavigation: true);
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn không có quyền gán xe", 5000);
                }              
            });
        }

        /// <summary>
        /// Same permission gate as PushAssignVehicleGroupPage, using Vehicle_DownloadVideoPage
        /// before opening the playback page modally.
        /// </summary>
        private void PushDownloadVideoPage()
        {
            SafeExecute(async () =>
            {
                if (CheckPermision((int)AccessRights.Vehicle_DownloadVideoPage))
                {
                    await NavigationService.NavigateAsync("NavigationPage/PlaybackVideoPage", null, useModalNavigation: true);
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn không có quyền tải video", 5000);
                }
            });
        }

        /// <summary>
        /// Same permission gate, using Vehicle_ChangeCamChannel before opening the camera channel
        /// page modally with no parameters.
        /// </summary>
        private void PushChangeCameraChannelPage()
        {
            SafeExecute(async () =>
            {
                if (CheckPermision((int)AccessRights.Vehicle_ChangeCamChannel))
                {
                    await NavigationService.NavigateAsync("NavigationPage/ChangeCameraChannelPage", null, useModalNavigation: true);
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn không có quyền đổi kênh camera", 5000);
                }
            });
        }
        #endregion
    }
}
