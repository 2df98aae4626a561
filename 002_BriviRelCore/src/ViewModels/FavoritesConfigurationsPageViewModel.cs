using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The user's favourite menu items: the menu with the user's favourites ticked, searchable;
    /// the page ticks and unticks them (up to MaxCount), Save keeps them on the server and in the
    /// session's menu.
    /// </summary>
    public class FavoritesConfigurationsPageViewModel : ViewModelBase
    {
        /// <summary>The menu items that are always favourites: their tick cannot change.</summary>
        public static readonly int[] FixedMenuItemIds = { 0, 1, 6 };

        private readonly IHomeService homeService;
        private readonly IMapper mapper;

        /// <summary>The toasts; the page shows the limit's message through it.</summary>
        public readonly IDisplayMessage _displayMessage;

        /// <summary>Every item of the menu; the search filters MenuItems from it.</summary>
        private List<HomeMenuItemViewModel> allMenuItems = new List<HomeMenuItemViewModel>();

        public FavoritesConfigurationsPageViewModel(INavigationService navigationService, IHomeService homeService, IMapper mapper, IDisplayMessage displayMessage)
            : base(navigationService)
        {
            this.homeService = homeService;
            this.mapper = mapper;
            _displayMessage = displayMessage;
            SearchBarCommand = new DelegateCommand<TextChangedEventArgs>(args => Search(args?.NewTextValue));
            SaveCommand = new DelegateCommand(Save);
        }

        /// <summary>The most favourites a user may keep.</summary>
        public int MaxCount { get; } = 8;

        public ObservableCollection<HomeMenuItemViewModel> FavoriteMenuItems { get; } = new ObservableCollection<HomeMenuItemViewModel>();

        private ObservableCollection<HomeMenuItemViewModel> menuItems = new ObservableCollection<HomeMenuItemViewModel>();
        public ObservableCollection<HomeMenuItemViewModel> MenuItems
        {
            get => menuItems;
            set => SetProperty(ref menuItems, value);
        }

        private string searchedText;
        public string SearchedText
        {
            get => searchedText;
            set => SetProperty(ref searchedText, value);
        }

        private bool isNotFound;
        /// <summary>The search found nothing: the description and Save are hidden.</summary>
        public bool IsNotFound
        {
            get => isNotFound;
            set => SetProperty(ref isNotFound, value);
        }

        public ICommand SearchBarCommand { get; }

        public ICommand SaveCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            RunOnBackground(async () => await homeService.GetMenuFavoriteAsync(UserInfo.UserId, (int)App.AppType, Settings.CurrentLanguage), data =>
            {
                allMenuItems = MenuItemHelper.GenMenu(mapper.MapListProperties<HomeMenuItemViewModel>(data, false), UserInfo);
                foreach (var item in allMenuItems)
                {
                    // The page binds the tick's IsEnabled to IsOther.
                    item.IsOther = !FixedMenuItemIds.Contains(item.PK_MenuItemID);
                }
                FavoriteMenuItems.Clear();
                foreach (var item in allMenuItems.Where(x => x.IsFavorited))
                {
                    FavoriteMenuItems.Add(item);
                }
                ReSort();
            }, showLoading: true);
        }

        /// <summary>Favourites first, then by name, among the items the search finds.</summary>
        public void ReSort()
        {
            MenuItems = allMenuItems
                .Where(x => string.IsNullOrWhiteSpace(SearchedText) || (x.NameByCulture != null && x.NameByCulture.UnSignContains(SearchedText)))
                .OrderByDescending(x => x.IsFavorited)
                .ThenBy(x => x.NameByCulture)
                .ToObservableCollection();
            IsNotFound = MenuItems.Count == 0;
        }

        private void Search(string text)
        {
            SearchedText = text;
            ReSort();
        }

        private void Save()
        {
            TryExecute(async () =>
            {
                var request = new MenuFavoriteRequest
                {
                    UserId = UserInfo.UserId,
                    AppId = (int)App.AppType,
                    MenuItemIds = FavoriteMenuItems.Select(x => x.PK_MenuItemID).ToList()
                };
                if (!await homeService.SaveMenuFavoriteAsync(request))
                {
                    _displayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryAgain);
                    return;
                }
                // The session's menu follows, so the menu search lists the favourites first.
                foreach (var item in StaticSettings.ListMenu)
                {
                    item.IsFavorited = request.MenuItemIds.Contains(item.PK_MenuItemID);
                }
                _displayMessage.ShowMessageSuccess(MobileResource.Get("Favorites_Message_SaveSuccess"));
                await NavigationService.GoBackAsync();
            });
        }
    }
}
