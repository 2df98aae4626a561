using System.Collections.ObjectModel;
using System.Windows.Input;
using BriviRel.Core.Models;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The sign-in page's menu of more ways in: sign-in by phone number, and a preview of the
    /// app's features as the server lists its menu (a tap tells about one).
    /// </summary>
    public class LoginPreviewFeaturesPageViewModel : ViewModelBaseLogin
    {
        private readonly IHomeService homeService;

        public LoginPreviewFeaturesPageViewModel(INavigationService navigationService, IHomeService homeService) : base(navigationService)
        {
            this.homeService = homeService;
            NavigateCommand = new DelegateCommand<ItemTappedEventArgs>(Navigate);
            ClosePopupCommand = ClosePageCommand;
        }

        public ObservableCollection<MenuPageItem> Items { get; } = new ObservableCollection<MenuPageItem>();

        public ICommand NavigateCommand { get; }

        public ICommand ClosePopupCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            RunOnBackground(async () => await homeService.GetHomeMenuAsync((int)App.AppType, Settings.CurrentLanguage), menu =>
            {
                Items.Clear();
                Items.Add(new MenuPageItem { Title = Resources.MobileResource.Get("Login_Label_LoginByPhone"), Icon = "ic_phone.png", Url = "NavigationPage/NumberPhoneLoginPage", UseModalNavigation = true, IsEnable = true });
                foreach (var item in menu ?? new System.Collections.Generic.List<BriviRel.Entities.MenuItemRespone>())
                {
                    if (!item.IsOther)
                    {
                        Items.Add(new MenuPageItem { Title = item.NameByCulture, Icon = item.IconMobile, Url = item.MenuKey, IsEnable = true });
                    }
                }
            });
        }

        /// <summary>A way in opens its page; a feature's page needs a signed-in user: its name is shown with a note to sign in.</summary>
        private void Navigate(ItemTappedEventArgs args)
        {
            if (args?.ItemData is MenuPageItem item && item.UseModalNavigation)
            {
                SafeExecute(async () =>
                {
                    await NavigationService.GoBackAsync();
                    await NavigationService.NavigateAsync(item.Url, null, true);
                });
            }
            else if (args?.ItemData is MenuPageItem feature)
            {
                SafeExecute(async () => await NavigationService.NavigateAsync("PopupHtmlPage", new NavigationParameters
                {
                    { "Title", feature.Title },
                    { "Content", Resources.MobileResource.Get("LoginPreview_Message_SignInToUse") }
                }));
            }
        }
    }
}
