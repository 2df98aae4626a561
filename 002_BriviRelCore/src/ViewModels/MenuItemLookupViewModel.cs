/*
 * Supplies a searchable list of menu items for a lookup page and returns the tapped item to the
 * page before it. When the view model is initialized, it fills the shared static menu from the
 * home service, but only if that menu is empty. It then maps the menu into a list, sorts it and
 * keeps that list as the source for every search. Each text change cancels the search still
 * pending, waits half a second, filters the source in the background and replaces the bound
 * collection.
 */
using BriviRel.Entities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class MenuItemLookUpViewModel : ViewModelBase
    {
        private readonly IMapper _mapper;

        /// <summary>
        /// The full sorted list, never filtered, so each search starts from every item rather than
        /// from the results of the last search.
        /// </summary>
        private List<HomeMenuItemViewModel> ListMenuItemsOrigin = new List<HomeMenuItemViewModel>();

        private readonly IHomeService _homeService;
		/// <summary>
		/// Belongs to the latest search and is replaced on each text change, so a newer search
		/// cancels the one still waiting.
		/// </summary>
		private CancellationTokenSource cts;

        public MenuItemLookUpViewModel(INavigationService navigationService, IMapper mapper, IHomeService homeService)
        :base(navigationService)
        {
            _mapper = mapper;
			SelectMenuItemCommand   = new DelegateCommand<ItemTappedEventArgs>(SelectMenuItem);
            SearchCommand           = new DelegateCommand<TextChangedEventArgs>(Search);
            _homeService = homeService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            GetListMenuItem();
        }

        private ObservableCollection<HomeMenuItemViewModel> listMenuItems = new ObservableCollection<HomeMenuItemViewModel>();
        public ObservableCollection<HomeMenuItemViewModel> ListMenuItems
        {
            get { return listMenuItems; }
            set { SetProperty(ref listMenuItems, value);RaisePropertyChanged(nameof(ListMenuItems)); }
        }

        public DelegateCommand<ItemTappedEventArgs> SelectMenuItemCommand { get; set; }

        public DelegateCommand<TextChangedEventArgs> SearchCommand { get; set; }

        private async void GetListMenuItem()
        {
            // The service is called only while the shared menu is empty, so later visits reuse the
            // stored menu.
            if (!StaticSettings.ListMenu.Any())
            {
                List<MenuItemRespone> data = await _homeService.GetHomeMenuAsync((int)App.AppType, Settings.CurrentLanguage);
                if (data != null && data.Count > 0)
                {
                    StaticSettings.ListMenu = _mapper.MapListProperties<HomeMenuItemViewModel>(MenuItemHelper.GenMenu(_mapper.MapListProperties<HomeMenuItemViewModel>(data.ToList(), false), UserInfo), false);
                }
            }

            var tmpMenu = _mapper.MapListProperties<HomeMenuItemViewModel>(StaticSettings.ListMenu, false);

            // Items with IsOther false come before those with it true, favorites come first within
            // each group, and names break ties.
            ListMenuItemsOrigin = tmpMenu.OrderBy(x => x.IsOther).ThenByDescending(x => x.IsFavorited).ThenBy(x => x.NameByCulture).ToList();

            ListMenuItems = ListMenuItemsOrigin.ToObservableCollection();
        }

        private void SelectMenuItem(ItemTappedEventArgs args)
        {
            SafeExecute(async () =>
            {
                if (args.ItemData is HomeMenuItemViewModel menu)
                {
                    // The chosen item goes back to the previous page under the key "MenuItem".
                    await NavigationService.GoBackAsync(new NavigationParameters { { "MenuItem", menu } });
                }
            });
        }

		private void Search(TextChangedEventArgs args)
		{
			if (cts != null)
				cts.Cancel(true);

			cts = new CancellationTokenSource();

			RunOnBackground<List<HomeMenuItemViewModel>>(async () =>
			{
				// Cancelling the token ends the delay with an exception, so a search replaced
				// within 500 ms never reaches the filter.
				await Task.Delay(500, cts.Token);

				// Blank or whitespace text restores the whole list; otherwise items with a null
				// name are skipped.
				return string.IsNullOrWhiteSpace(args.NewTextValue)
					? ListMenuItemsOrigin.ToList()
					: ListMenuItemsOrigin.FindAll(vg => vg.NameByCulture != null && vg.NameByCulture.UnSignContains(args.NewTextValue));
			}, response =>
			{
				ListMenuItems = response.ToObservableCollection();
			});
		}
	}
}
