/*
 * Builds the account tab's menu once, when the view model is created, and opens the page an entry
 * names when the list reports a tap. The change-password entry and PushToProfileCommand open the
 * same page modally with the same parameters. Those parameters tell that page the account tab
 * opened it and how strong a password to require.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BriviRel.Core.Models;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The account tab: the signed-in user's name, phone and avatar, the app version, and the
    /// account menu (change password, settings, help), each entry opening its page.
    /// </summary>
    public class AccountViewModel : ViewModelBase
    {
        public AccountViewModel(INavigationService navigationService) : base(navigationService)
        {
            // The icon colour is the app's "PrimaryColor" resource when one exists, else the
            // default colour. It is read once here, so the entries keep that colour for the life
            // of this view model.
            var iconColor = Application.Current.Resources.TryGetValue("PrimaryColor", out var color) ? (Color)color : Color.Default;
            MenuItems = new ObservableCollection<AccountMenuItem>
            {
                new AccountMenuItem
                {
                    Title = MobileResource.Get("ChangePassword_Button_ChangePass"),
                    Icon = "ic_lock.png",
                    IconColor = iconColor,
                    Url = "NavigationPage/ChangePasswordPage",
                    Parameters = new NavigationParameters { { "IsFromAccountTab", true }, { "ValidateStrength", UserInfo?.ValidateStrength ?? ValidateStrength.Normal } }
                },
                new AccountMenuItem { Title = MobileResource.Get("Settings_Label_Title"), Icon = "ic_settings.png", IconColor = iconColor, Url = "NavigationPage/SettingsPage" },
                new AccountMenuItem { Title = MobileResource.Get("Helper_Label_TilePage"), Icon = "ic_helpcustomer2.png", IconColor = iconColor, Url = "NavigationPage/HelperPage" }
            };
            // A tap with no item, or on anything other than an AccountMenuItem, reaches Navigate
            // as null and does nothing.
            NavigateCommand = new DelegateCommand<ItemTappedEventArgs>(args => Navigate(args?.ItemData as AccountMenuItem));
            PushToProfileCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("NavigationPage/ChangePasswordPage",
                new NavigationParameters { { "IsFromAccountTab", true }, { "ValidateStrength", UserInfo?.ValidateStrength ?? ValidateStrength.Normal } }, true)));
        }

        public ObservableCollection<AccountMenuItem> MenuItems { get; }

        /// <summary>The phone line shows only when the user has a phone number.</summary>
        public bool IsShowPhoneNumber => !string.IsNullOrWhiteSpace(UserInfo?.PhoneNumber);

        public string AppVersion => typeof(App).Assembly.GetName().Version.ToString(3);

        public ICommand NavigateCommand { get; }

        public ICommand PushToProfileCommand { get; }

        private void Navigate(AccountMenuItem item)
        {
            if (item == null)
            {
                return;
            }
            // The settings and help entries carry no parameters, so their pages receive none; the
            // third argument opens every entry modally.
            SafeExecute(async () => await NavigationService.NavigateAsync(item.Url, item.Parameters, true));
        }
    }
}
