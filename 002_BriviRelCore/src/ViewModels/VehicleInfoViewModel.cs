/*
 * Backs the popup for a vehicle and reports the user's choice back through GoBackAsync parameters.
 * Initialize reads the vehicle's name and favourite state. It builds one entry per MenuKeyType
 * value, with its resource text and an icon path taken from the key. It then loads the user's menu
 * in the background and splits it into favourites, camera, report and other feature groups, each
 * cut into carousel pages by Fill. Navigative decides which parameter a tapped item goes back
 * under, and Favorites flips the star before going back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Models;
using BriviRel.Entities;
using BriviRel.Entities.ModelViews;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The sheet of a vehicle tapped in the list (DetailVehiclePopup, "vehicleItem"): the vehicle's
    /// own entries go back to the list as "MenuPageItem", the star as "FavoriteVehicle", and an item
    /// of the user's menu as "pagetoNavigation"; the list opens the page for the vehicle.
    /// </summary>
    public class VehicleInfoViewModel : ViewModelBase
    {
        /// <summary>Items of a carousel page: the features grid has three columns.</summary>
        private const int PageSize = 3;

        /// <summary>The menu keys the list opens as camera pages.</summary>
        private static readonly string[] CameraKeys =
        {
            "CameraManagingPage", "MonitorVideoListPage", "CameraTimeChart", "CameraRestream", "PlaybackVideoPage", "ImageManagingPage", "ListCameraVehicle"
        };

        /// <summary>
        /// Supplies the user's menu, which the mapper turns into HomeMenuItemViewModel items.
        /// </summary>
        private readonly IHomeService homeService;
        private readonly IMapper mapper;

        public VehicleInfoViewModel(INavigationService navigationService, IHomeService homeService, IMapper mapper)
            : base(navigationService)
        {
            this.homeService = homeService;
            this.mapper = mapper;
            // Closing goes back with no parameters, so the list gets no choice.
            CloseCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.GoBackAsync()));
            FavoritesCommand = new DelegateCommand(Favorites);
            // This only switches which menu is shown; nothing is reloaded.
            MoreMenuCommand = new DelegateCommand(() => IsShowMoreMenu = !IsShowMoreMenu);
            NavigateToFavoriteCommand = new DelegateCommand(NavigateToFavorite);
            NavigativeCommand = new DelegateCommand<HomeMenuItemViewModel>(Navigative);
        }

        public ICommand CloseCommand { get; }

        public ICommand FavoritesCommand { get; }

        public ICommand MoreMenuCommand { get; }

        public ICommand NavigateToFavoriteCommand { get; }

        public ICommand NavigativeCommand { get; }

        private string vehicleName;
        public string VehicleName { get => vehicleName; set => SetProperty(ref vehicleName, value); }

        private bool isFavorites;
        /// <summary>
        /// The value starts from the passed vehicle's IsFavorite, and only Favorites changes it
        /// afterwards.
        /// </summary>
        public bool IsFavorites { get => isFavorites; set => SetProperty(ref isFavorites, value); }

        private bool isShowMoreMenu;
        /// <summary>The user's menu is shown instead of the vehicle's entries.</summary>
        public bool IsShowMoreMenu { get => isShowMoreMenu; set => SetProperty(ref isShowMoreMenu, value); }

        private double heightRequest;
        /// <summary>The height of the vehicle's entries: rows of four.</summary>
        public double HeightRequest { get => heightRequest; set => SetProperty(ref heightRequest, value); }

        /// <summary>The vehicle's own entries, one per MenuKeyType.</summary>
        public ObservableCollection<HomeMenuItemViewModel> ListFavourites { get; } = new ObservableCollection<HomeMenuItemViewModel>();

        /// <summary>
        /// Carousel pages of the menu items marked IsFavorited. These items also appear in one of
        /// the three groups below.
        /// </summary>
        public ObservableCollection<FeaturesGroup> FavouriteMenuItems { get; } = new ObservableCollection<FeaturesGroup>();

        /// <summary>
        /// The camera, report and features groups share out the whole menu with no overlap; see the
        /// Fill calls in Initialize.
        /// </summary>
        public ObservableCollection<FeaturesGroup> AllListCamera { get; } = new ObservableCollection<FeaturesGroup>();

        public ObservableCollection<FeaturesGroup> AllListReport { get; } = new ObservableCollection<FeaturesGroup>();

        public ObservableCollection<FeaturesGroup> AllListfeatures { get; } = new ObservableCollection<FeaturesGroup>();

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Without "vehicleItem", the name and star keep their defaults, but the entries and
            // the menu are still built.
            if (parameters.TryGetValue("vehicleItem", out VehicleOnlineViewModel vehicle))
            {
                VehicleName = vehicle.PrivateCode;
                IsFavorites = vehicle.IsFavorite;
            }
            // Enum.GetValues returns the values in ascending numeric order, so the entries follow
            // that order. A value named Abc would get the resource key "DetailVehicle_Menu_Abc"
            // and the icon "Images/Menu/ic_abc.png".
            foreach (MenuKeyType type in Enum.GetValues(typeof(MenuKeyType)))
            {
                ListFavourites.Add(new HomeMenuItemViewModel
                {
                    MenuKey = type.ToString(),
                    NameByCulture = Resources.MobileResource.Get("DetailVehicle_Menu_" + type),
                    IconMobile = "Images/Menu/ic_" + type.ToString().ToLowerInvariant() + ".png"
                });
            }
            // This counts rows of four, 110 each, with a partial row rounded up: 9 entries give
            // ceil(9/4) = 3 rows, so 330. The 4d keeps the division in floating point; integer
            // division would drop the partial row.
            HeightRequest = Math.Ceiling(ListFavourites.Count / 4d) * 110;
            RunOnBackground(async () => await homeService.GetMenuFavoriteAsync(UserInfo.UserId, (int)App.AppType, Settings.CurrentLanguage), data =>
            {
                // A null response becomes an empty menu. The mapped items pass through
                // MenuItemHelper.GenMenu with UserInfo before they are grouped.
                var menu = MenuItemHelper.GenMenu(mapper.MapListProperties<HomeMenuItemViewModel>(data ?? new List<MenuItemRespone>(), false), UserInfo);
                Fill(FavouriteMenuItems, menu.Where(x => x.IsFavorited));
                // Camera keys are taken first. Reports and features then split the rest by whether
                // the key contains "Report", matched case-sensitively.
                Fill(AllListCamera, menu.Where(x => CameraKeys.Contains(x.MenuKey)));
                Fill(AllListReport, menu.Where(x => !CameraKeys.Contains(x.MenuKey) && x.MenuKey.Contains("Report")));
                Fill(AllListfeatures, menu.Where(x => !CameraKeys.Contains(x.MenuKey) && !x.MenuKey.Contains("Report")));
            });
        }

        /// <summary>The items in carousel pages of PageSize.</summary>
        private static void Fill(ObservableCollection<FeaturesGroup> pages, IEnumerable<HomeMenuItemViewModel> items)
        {
            // Clearing first keeps repeated loads from stacking duplicate pages.
            pages.Clear();
            // Integer division puts items 0–2 on page 0 and items 3–5 on page 1, so 7 items give
            // pages of 3, 3 and 1. An empty group gives no pages.
            foreach (var page in items.Select((item, index) => (item, index)).GroupBy(x => x.index / PageSize))
            {
                pages.Add(new FeaturesGroup { FeaturesItem = page.Select(x => x.item).ToList() });
            }
        }

        private void Favorites()
        {
            // The flag flips before going back, so the list receives the new state rather than the
            // old one.
            IsFavorites = !IsFavorites;
            SafeExecute(async () => await NavigationService.GoBackAsync(new NavigationParameters { { "FavoriteVehicle", IsFavorites } }));
        }

        private void Navigative(HomeMenuItemViewModel item)
        {
            // A null command parameter does nothing.
            if (item == null)
            {
                return;
            }
            // An item goes back as "MenuPageItem" only when its MenuKey parses as a MenuKeyType
            // and ListFavourites contains it. Any other item, such as one from the user's menu,
            // goes back as "pagetoNavigation" with its key for the list to open.
            var parameters = Enum.TryParse(item.MenuKey, out MenuKeyType menuType) && ListFavourites.Contains(item)
                ? new NavigationParameters { { "MenuPageItem", menuType } }
                : new NavigationParameters { { "pagetoNavigation", item.MenuKey } };
            SafeExecute(async () => await NavigationService.GoBackAsync(parameters));
        }

        /// <summary>The sheet closes and the user's favourites open, as from a vehicle's detail.</summary>
        private void NavigateToFavorite()
        {
            SafeExecute(async () =>
            {
                // The popup is gone back from first. NavigateAsync is awaited only after that,
                // within the same SafeExecute block.
                await NavigationService.GoBackAsync();
                await NavigationService.NavigateAsync("BaseNavigationPage/FavoritesConfigurationsPage",
                    new NavigationParameters { { "IsFromVehicleDetail", true } }, true);
            });
        }
    }
}
