using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The app's settings: the user's own switches (kept by the server and mirrored in
    /// MobileUserSettingHelper), the rules for receiving alerts and the language.
    /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        private readonly IUserService _userService;
        private readonly ILanguageService _languageService;

        public SettingsViewModel(INavigationService navigationService, IUserService userService, ILanguageService languageService) : base(navigationService)
        {
            _userService = userService;
            _languageService = languageService;
            PushToSettingReceiveAlertCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("AlertSettingListingPage")));
            PushToSettingLanguageCommand = new DelegateCommand<ItemTappedEventArgs>(SelectLanguage);
            PushToSettingMapCommand = new DelegateCommand(() => SafeExecute(async () => await PermissionHelper.CheckLocationPermissions()));
            foreach (var hours in new[] { 1, 2, 4, 8 })
            {
                var time = new RouteSettingTimeViewModel { Hours = hours, Name = $"{hours}h", IsChecked = Settings.RouteSettingTime == hours };
                time.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == nameof(RouteSettingTimeViewModel.IsChecked) && time.IsChecked)
                    {
                        Settings.RouteSettingTime = time.Hours;
                    }
                };
                RouteSettingTimes.Add(time);
            }
            isEnableRouteSettingTime = Settings.RouteSettingTime > 0;

            var cluster = new MobileUserSettingViewModel
            {
                Name = MobileUserConfigurationNames.EnableShowCluster,
                Display = MobileResource.Settings_Label_EnableShowCluster,
                Value = MobileUserSettingHelper.EnableShowCluster
            };
            cluster.PropertyChanged += OnSettingChanged;
            MobileUserSettings.Add(cluster);
        }

        public ObservableCollection<MobileUserSettingViewModel> MobileUserSettings { get; } = new ObservableCollection<MobileUserSettingViewModel>();

        public ObservableCollection<LanguageRespone> LanguageResponeCollection { get; } = new ObservableCollection<LanguageRespone>();

        public ICommand PushToSettingReceiveAlertCommand { get; }

        public ICommand PushToSettingLanguageCommand { get; }

        /// <summary>The row "my location on the map": the location permission's popup, where the app does not hold it yet.</summary>
        public ICommand PushToSettingMapCommand { get; }

        /// <summary>The choices of the default online time (hours up to now), kept in Settings.RouteSettingTime.</summary>
        public ObservableCollection<RouteSettingTimeViewModel> RouteSettingTimes { get; } = new ObservableCollection<RouteSettingTimeViewModel>();

        private bool isEnableRouteSettingTime;
        /// <summary>The default online time switch: on, the first choice is taken unless one is; off, the route shows the whole day.</summary>
        public bool IsEnableRouteSettingTime
        {
            get => isEnableRouteSettingTime;
            set
            {
                if (SetProperty(ref isEnableRouteSettingTime, value))
                {
                    if (!value)
                    {
                        Settings.RouteSettingTime = 0;
                    }
                    foreach (var time in RouteSettingTimes)
                    {
                        time.IsChecked = value && (Settings.RouteSettingTime > 0 ? time.Hours == Settings.RouteSettingTime : time == RouteSettingTimes[0]);
                    }
                }
            }
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            RunOnBackground(async () => await _languageService.GetAllLanguageType(), languages =>
            {
                LanguageResponeCollection.Clear();
                foreach (var language in languages ?? new List<LanguageRespone>())
                {
                    LanguageResponeCollection.Add(language);
                }
            });
        }

        /// <summary>
        /// A switch turned is sent to the server, then kept in MobileUserSettingHelper only when the
        /// server took it; otherwise it turns back.
        /// </summary>
        private void OnSettingChanged(object sender, PropertyChangedEventArgs args)
        {
            var setting = (MobileUserSettingViewModel)sender;
            if (args.PropertyName != nameof(MobileUserSettingViewModel.Value))
            {
                return;
            }
            TryExecute(async () =>
            {
                var saved = await _userService.SetUserSettings(new UserSettingsRequest
                {
                    UserID = UserInfo.UserId,
                    ListUserSettings = new List<MobileUserSetting>
                    {
                        new MobileUserSetting { Name = setting.Name.ToString(), Value = setting.Value.ToString(), Description = setting.Display }
                    },
                    ExecutedByUser = UserInfo.UserId
                });
                if (saved)
                {
                    MobileUserSettingHelper.Set(setting.Name, setting.Value);
                }
                else
                {
                    setting.PropertyChanged -= OnSettingChanged;
                    setting.Value = !setting.Value;
                    setting.PropertyChanged += OnSettingChanged;
                    DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_ErrorTryAgain);
                }
            });
        }

        /// <summary>ChangeLanguage switches the texts, then opens the app anew, as from the language page.</summary>
        private void SelectLanguage(ItemTappedEventArgs args)
        {
            if (args?.ItemData is LanguageRespone language)
            {
                SafeExecute(async () => await NavigationService.NavigateAsync("/ChangeLanguage", new NavigationParameters { { "Language", language.CodeName } }));
            }
        }
    }

    /// <summary>A choice of the default online time: so many hours up to now.</summary>
    public class RouteSettingTimeViewModel : BaseModel
    {
        public int Hours { get; set; }

        public string Name { get; set; }

        private bool isChecked;
        public bool IsChecked
        {
            get => isChecked;
            set => SetProperty(ref isChecked, value);
        }
    }

    /// <summary>A switch of the settings page: one of the user's own settings.</summary>
    public class MobileUserSettingViewModel : BaseModel
    {
        public MobileUserConfigurationNames Name { get; set; }

        public string Display { get; set; }

        private bool value;
        public bool Value
        {
            get { return value; }
            set { SetProperty(ref this.value, value); }
        }
    }
}
