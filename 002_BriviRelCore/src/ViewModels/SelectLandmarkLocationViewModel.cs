/*
 * Lists the current company's landmarks, filters them by typed text and returns the tapped one to
 * the root page. Initialize stores the "ComboboxType" parameter and starts two independent loads:
 * the landmarks and the current user's bookmark locations. Search filters the full landmark list
 * after a 500 ms pause and replaces the bound collection. Tapping a landmark converts it to a
 * VehicleAddress, flags whether it matches a bookmark by exact coordinates, and navigates back to
 * the root with the location, the combobox type and that flag.
 */
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using System.Collections.ObjectModel;
using BriviRel.Core.Models;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class SelectLandmarkLocationViewModel : ViewModelBase
    {
        private readonly IDirectionService _directionService;
        private CancellationTokenSource cts;
        /// <summary>
        /// Only passed back to the root on selection; stays 0 when the parameter is absent.
        /// </summary>
        private int ComboboxType;
        /// <summary>
        /// Empty until its request answers, so a tap made before then yields a false bookmark flag.
        /// </summary>
        private List<BookmarkLocationResponse> ListBookmarkLocations = new List<BookmarkLocationResponse>();
        private VehicleAddress SelectedLocation = new VehicleAddress();
        /// <summary>
        /// The full landmark list that every search filters from; the bound collection only holds
        /// the current filter result.
        /// </summary>
        private List<LandmarkLocationResponse> ListLandmarkLocationsOrigin = new List<LandmarkLocationResponse>();
        private ObservableCollection<LandmarkLocationResponse> listLandmarkLocations = new ObservableCollection<LandmarkLocationResponse>();

        public SelectLandmarkLocationViewModel(INavigationService navigationService, IDirectionService directionService)
            : base(navigationService)
        {
            SelectLandmarkLocationCommand = new DelegateCommand<ItemTappedEventArgs>(SelectLandmarkLocation);
            SearchCommand = new DelegateCommand<TextChangedEventArgs>(Search);
            _directionService = directionService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            //Lấy dữ liệu từ màn hình CreateLocationSearch gửi qua
            if (parameters.ContainsKey("ComboboxType"))
            {
                var dataComboboxType = parameters.GetValue<int>("ComboboxType");
                ComboboxType = dataComboboxType;
            }

            // Both requests are started without waiting, so the landmarks may appear before or
            // after the bookmarks are known.
            GetListLandmarkLocation();

            //Lấy dữ liệu từ trang CreateLocationSearch, nếu check vào địa chỉ Bookmark ( Nhà/ Công ty ... ) thì hiển thị hình Bookmark màu xanh , nếu k thì ẩn
            GetListBookmarkLocations();
        }

        #region Properties

        /// <summary>
        /// Danh sách Landmark Location
        /// </summary>
        public ObservableCollection<LandmarkLocationResponse> ListLandmarkLocations
        {
            get { return listLandmarkLocations; }
            set { SetProperty(ref listLandmarkLocations, value); }
        }

        /// <summary>
        /// Chọn 1 location
        /// </summary>
        public DelegateCommand<ItemTappedEventArgs> SelectLandmarkLocationCommand { get; set; }

        /// <summary>
        /// Tìm kiếm địa điểm
        /// </summary>
        public DelegateCommand<TextChangedEventArgs> SearchCommand { get; set; }

        #endregion Properties

        /// <summary>
        /// Lấy danh sách Landmark Location
        /// </summary>
        private void GetListLandmarkLocation()
        {
            RunOnBackground(async () =>
            {
                return await _directionService.GetListLandmarkByCompany(CurrentComanyID);
            }, response =>
            {
                // Replacing the source here also discards any earlier filtering; the list is shown
                // unfiltered even if text was typed before it loaded.
                ListLandmarkLocationsOrigin = response;
                ListLandmarkLocations = ListLandmarkLocationsOrigin.ToObservableCollection();
            });
        }

        private void GetListBookmarkLocations()
        {
            RunOnBackground(async () =>
            {
                return await _directionService.GetListBookmarkLocation(UserInfo.UserId);
            }, response =>
            {
                ListBookmarkLocations = response;
            });
        }

        /// <summary>
        /// Chọn 1 location đưa lên FilterDetailSearchKM hoặc tạo ke hoạch
        /// </summary>
        /// <param name="args"></param>
        private void SelectLandmarkLocation(ItemTappedEventArgs args)
        {
            SafeExecute(async () =>
            {
                if (args.ItemData is LandmarkLocationResponse item && item != null)
                {
                    // The landmark's latitude and longitude are narrowed to float, and its name
                    // becomes the address text.
                    SelectedLocation = new VehicleAddress
                    {
                        Lat = (float)item.Latitude,
                        Lng = (float)item.Longitude,
                        Address = item.Name
                    };

                    // Equal only when both coordinates match a bookmark exactly after the float
                    // conversion; nearby points do not count.
                    var IsBookmarkLocation = ListBookmarkLocations.Any(x => x.Latitude == SelectedLocation.Lat && x.Longtitude == SelectedLocation.Lng);

                    var parameters = new NavigationParameters();
                    parameters.Add("Location", SelectedLocation);
                    parameters.Add("ComboboxType", ComboboxType);
                    parameters.Add("IsBookmarkLocation", IsBookmarkLocation);
                    // Skips back to the root page, carrying the same three keys as the address
                    // search page.
                    await NavigationService.GoBackToRootAsync(parameters);
                }
            });
        }

        /// <summary>
        /// Hàm tìm kiếm địa chỉ
        /// </summary>
        /// <param name="args"></param>
        private void Search(TextChangedEventArgs args)
        {
            // Cancelling the previous source aborts its pending wait, so only the last keystroke
            // in a quick run filters the list.
            if (cts != null)
            {
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();

            RunOnBackground(async () =>
            {
                // Throws when a newer keystroke cancels the source during the wait, so this text
                // is never filtered.
                await Task.Delay(500, cts.Token);
                // Blank text returns a copy of the full list, including landmarks without a name.
                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                {
                    return ListLandmarkLocationsOrigin.ToList();
                }
                // Landmarks with a null name never match a non-empty search.
                return ListLandmarkLocationsOrigin
                        .FindAll(vg => vg.Name != null && vg.Name.UnSignContains(args.NewTextValue));
            }, response =>
            {
                ListLandmarkLocations = response.ToObservableCollection();
            });
        }
    }
}
