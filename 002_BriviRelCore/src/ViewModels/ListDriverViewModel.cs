/*
 * Keeps three lists of drivers: every driver of the current company, the ones that match the
 * search text, and the slice of matches shown so far. Initialize loads the first list. Search
 * rebuilds the second and resets the third to its first page. LoadMore appends the next page of
 * matches. A deletion asks for confirmation, calls the service, and then removes the driver from
 * all three lists, so they stay in step without a reload.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The company's drivers: searched by name, phone or plate, shown a page at a time (more load
    /// as the list scrolls), and deleted by a swipe once the user agrees. The app has no page to
    /// add or edit a driver, so the add button stays hidden.
    /// </summary>
    public class ListDriverViewModel : ViewModelBase
    {
        /// <summary>The drivers shown at first and added by each load-more.</summary>
        private const int PageSize = 10;

        private readonly IDriverInforService _driverService;
        private List<DriverInfor> listDriverOrigin = new List<DriverInfor>();

        public ICommand CloseDriverPageCommand { get; }
        public ICommand SearchDriverCommand { get; }
        public ICommand LoadMoreItemsCommand { get; }
        public ICommand DeleteDriverCommand { get; }

        public ListDriverViewModel(INavigationService navigationService, IDriverInforService driverService) : base(navigationService)
        {
            _driverService = driverService;
            // Reuses the close command of the base class.
            CloseDriverPageCommand = ClosePageCommand;
            // The event arguments are ignored; Search reads SearchedText instead.
            SearchDriverCommand = new DelegateCommand<TextChangedEventArgs>(args => Search());
            LoadMoreItemsCommand = new DelegateCommand(LoadMore);
            DeleteDriverCommand = new DelegateCommand<DriverInfor>(DeleteDriver);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            RunOnBackground(async () => await _driverService.GetListDriverByCompanyId(CurrentComanyID), result =>
            {
                // A null result becomes an empty list, and Search then shows the first page.
                listDriverOrigin = result ?? new List<DriverInfor>();
                Search();
            }, showLoading: true);
        }

        public bool InsertVisible => false;

        /// <summary>Drivers may not delete drivers.</summary>
        public bool DeleteVisible => UserInfo?.UserType != UserType.Driver;

        private string searchedText;
        public string SearchedText
        {
            get => searchedText;
            set => SetProperty(ref searchedText, value);
        }

        private List<DriverInfor> listDriverSearch = new List<DriverInfor>();
        /// <summary>Every driver that the search finds.</summary>
        public List<DriverInfor> ListDriverSearch
        {
            get => listDriverSearch;
            set => SetProperty(ref listDriverSearch, value);
        }

        private ObservableCollection<DriverInfor> listDriverDisplay = new ObservableCollection<DriverInfor>();
        /// <summary>The found drivers loaded into the list so far.</summary>
        public ObservableCollection<DriverInfor> ListDriverDisplay
        {
            get => listDriverDisplay;
            set => SetProperty(ref listDriverDisplay, value);
        }

        private bool listViewBusy;
        public bool ListViewBusy
        {
            get => listViewBusy;
            set => SetProperty(ref listViewBusy, value);
        }

        private void Search()
        {
            // Blank or whitespace text keeps every driver; otherwise a driver matches when
            // UnSignContains finds the text in the name, the phone or the plate.
            ListDriverSearch = listDriverOrigin
                .Where(x => string.IsNullOrWhiteSpace(SearchedText) || x.DisplayName.UnSignContains(SearchedText) || x.Mobile.UnSignContains(SearchedText) || x.VehiclePlate.UnSignContains(SearchedText))
                .ToList();
            // A new collection on each search, so the display starts again from the first page: 25
            // matches show 10.
            ListDriverDisplay = ListDriverSearch.Take(PageSize).ToObservableCollection();
        }

        private void LoadMore()
        {
            // Stops once every match is shown. With 25 matches the display grows to 10, then 20,
            // then 25, and later calls add nothing.
            if (ListDriverDisplay.Count >= ListDriverSearch.Count)
            {
                return;
            }
            ListViewBusy = true;
            // Skips the drivers already shown, so each call adds at most PageSize drivers.
            foreach (var driver in ListDriverSearch.Skip(ListDriverDisplay.Count).Take(PageSize))
            {
                ListDriverDisplay.Add(driver);
            }
            ListViewBusy = false;
        }

        private void DeleteDriver(DriverInfor driver)
        {
            // Guards against a null item and against a driver user, even if the command is invoked
            // while the delete action is hidden.
            if (driver == null || !DeleteVisible)
            {
                return;
            }
            SafeExecute(async () =>
            {
                // The driver's name fills the placeholder of the localized confirmation; Cancel
                // returns false and ends the deletion.
                if (!await PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification, string.Format(MobileResource.Get("ListDriver_Message_ConfirmDelete"), driver.DisplayName),
                    MobileResource.Common_Button_OK, MobileResource.Common_Button_Cancel))
                {
                    return;
                }
                if (await _driverService.DeleteDriver(CurrentComanyID, driver.Id))
                {
                    // Each list is edited on its own because they are separate lists.
                    // ListDriverSearch changes in place, so its change is raised by hand.
                    listDriverOrigin.Remove(driver);
                    ListDriverSearch.Remove(driver);
                    ListDriverDisplay.Remove(driver);
                    RaisePropertyChanged(nameof(ListDriverSearch));
                    DisplayMessage.ShowMessageSuccess(MobileResource.Get("ListDriver_Message_DeleteSuccess"));
                }
                else
                {
                    // A failed call leaves every list unchanged.
                    DisplayMessage.ShowMessageError(MobileResource.Get("ListDriver_Message_DeleteFailed"));
                }
            });
        }
    }
}
