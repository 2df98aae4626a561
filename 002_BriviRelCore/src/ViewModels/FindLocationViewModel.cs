/*
 * Shows addresses found for the text the user types and returns the tapped one to the root page.
 * Initialize stores the "ComboboxType" parameter and starts loading the current user's bookmark
 * locations. Each text change calls FindLocation, which waits 500 ms, asks the direction service
 * for matching addresses and replaces ListLocations. Tapping an item calls SelectLocation. It
 * turns the item into a VehicleAddress, checks whether that point matches a loaded bookmark, and
 * navigates back to the root with the location, the combobox type and the bookmark flag.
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
    public class FindLocationViewModel : ViewModelBase
    {
        private readonly IDirectionService _directionService;
        /// <summary>
        /// Only passed back to the root page on selection; stays 0 when Initialize receives no
        /// "ComboboxType" parameter.
        /// </summary>
        private int ComboboxType;
        /// <summary>
        /// Belongs to the latest search; each keystroke cancels the previous source so that only
        /// the newest text is looked up.
        /// </summary>
        private CancellationTokenSource cts;
        /// <summary>
        /// Starts empty and is replaced when the bookmark request answers, so a selection made
        /// before then is reported as not bookmarked.
        /// </summary>
        private List<BookmarkLocationResponse> ListBookmarkLocations = new List<BookmarkLocationResponse>();
        private VehicleAddress SelectedLocation = new VehicleAddress();
        private ObservableCollection<LocationSearchResponse> listLocations = new ObservableCollection<LocationSearchResponse>();

        public FindLocationViewModel(INavigationService navigationService, IDirectionService directionService) : base(navigationService)
        {
            SelectLocationCommand = new DelegateCommand<ItemTappedEventArgs>(SelectLocation);
            FindLocationCommand = new DelegateCommand<TextChangedEventArgs>(FindLocation);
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

            //Lấy dữ liệu từ trang CreateLocationSearch, nếu check vào địa chỉ Bookmark ( Nhà/ Công ty ... ) thì hiển thị hình Bookmark màu xanh , nếu k thì color xám
            GetListBookmarkLocations();
        }

        #region Properties

        /// <summary>
        /// Danh sách locations find
        /// </summary>
        public ObservableCollection<LocationSearchResponse> ListLocations
        {
            get { return listLocations; }
            set { SetProperty(ref listLocations, value); }
        }

        /// <summary>
        /// Chọn 1 location
        /// </summary>
        public DelegateCommand<ItemTappedEventArgs> SelectLocationCommand { get; set; }

        public DelegateCommand<TextChangedEventArgs> FindLocationCommand { get; set; }

        #endregion Properties

        /// <summary>
        /// Hàm tìm kiếm
        /// </summary>
        /// <param name="args"></param>
        private void FindLocation(TextChangedEventArgs args)
        {
            // Debounce: typing "ab" and then "abc" within 500 ms cancels the first call's source,
            // so only "abc" reaches FindAddress.
            if (cts != null)
            {
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();
            // Captured per call, so the result callback checks the token of its own search and not
            // that of a later one.
            var token = cts.Token;

            RunOnBackground(async () =>
            {
                // Throws when a newer keystroke cancels the token during the wait, so the address
                // lookup never starts for that text.
                await Task.Delay(500, token);
                var request = new LocationSearchRequest
                {
                    Keyword = args.NewTextValue
                };
                return await _directionService.FindAddress(request);
            }, response =>
            {
                // A search cancelled after its lookup has already begun still completes; its
                // result is dropped here so it cannot overwrite newer results.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                ListLocations = (response).ToObservableCollection();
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
        private void SelectLocation(ItemTappedEventArgs args)
        {
            SafeExecute(async () =>
            {
                if (args.ItemData is LocationSearchResponse item && item != null)
                {
                    // Coordinates are narrowed to float and the road name becomes the address
                    // text.
                    SelectedLocation = new VehicleAddress
                    {
                        Lat = (float)item.Lat,
                        Lng = (float)item.Lng,
                        Address = item.RoadName
                    };

                    // Requires exact equality of both coordinates with the narrowed values; no
                    // distance tolerance is applied.
                    var IsBookmarkLocation = ListBookmarkLocations.Any(x => x.Latitude == SelectedLocation.Lat && x.Longtitude == SelectedLocation.Lng);

                    var parameters = new NavigationParameters();
                    parameters.Add("Location", SelectedLocation);
                    parameters.Add("ComboboxType", ComboboxType);
                    parameters.Add("IsBookmarkLocation", IsBookmarkLocation);
                    // Returns to the root page rather than the previous one, so any pages between
                    // the two are skipped.
                    await NavigationService.GoBackToRootAsync(parameters);
                }
            });
        }
    }
}
