namespace BriviRel.Core.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Prism.Commands;
    using Prism.Navigation;

    /// <summary>
    /// Alert filter time view model.
    /// </summary>
    public class AlertFilterSelectTimeViewModel : ViewModelBase
    {
        /// <summary>
        /// Gets the go back command.
        /// </summary>
        /// <value>The go back command.</value>
        public ICommand GoBackCommand { get; private set; }

        /// <summary>
        /// Gets the tap select time command.
        /// </summary>
        /// <value>The tap select time command.</value>
        public ICommand TapSelectTimeCommand { get; private set; }

        /// <summary>
        /// Gets the clear time filter.
        /// </summary>
        /// <value>The clear time filter.</value>
        public ICommand ClearTimeFilter { get; private set; }

        private TimeObject _selectedTime;
        
        /// <summary>
        /// Gets or sets the selected time.
        /// </summary>
        /// <value>The selected time.</value>
        public TimeObject SelectedTime
        {
            get => _selectedTime;
            set
            {
                SetProperty(ref _selectedTime, value);
            }
        }

        private ObservableCollection<TimeObject> _listTime;

        /// <summary>
        /// Gets or sets the list time.
        /// </summary>
        /// <value>The list time. <see cref="TimeObject"/></value>
        public ObservableCollection<TimeObject> ListTime
        {
            get => _listTime;
            set
            {
                SetProperty(ref _listTime, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="AlertFilterSelectTimeViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        public AlertFilterSelectTimeViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            GoBackCommand = new DelegateCommand(GoBack);
            TapSelectTimeCommand = new DelegateCommand<object>(OnTappedTime);
            ListTime = new ObservableCollection<TimeObject>();
            ClearTimeFilter = new DelegateCommand(OnClearTime);
            // Fills the list here so it is ready before OnNavigatedTo searches it.
            GetData();
        }

        /// <summary>
        /// Called when the is navigated to. Load item selected in list before
        /// is navigated to
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // GetData has already run in the constructor, so the 25 entries exist when this lookup
            // runs. A value that matches no entry, including the one sent back for all hours,
            // leaves SelectedTime null.
            if (parameters.TryGetValue("AlertTime", out string time))
            {
                SelectedTime = ListTime.Where(t => t.Value == time)?.FirstOrDefault();
            }
            else
            {
                // With no incoming time, any previous mark is cleared.
                SelectedTime = null;
            }
        }

        private async void GoBack()
        {
            await NavigationService.GoBackAsync();
        }

        private void GetData()
        {
            ListTime.Clear();
            // The first entry stands for all hours. Its "AllTime" value never leaves this page
            // because OnTappedTime swaps it out.
            ListTime.Add(new TimeObject() { DisplayName = Resources.MobileResource.AlertConfig_Label_All, Value = "AllTime" });
            for (int i = 0; i < 24; i++)
            {
                // Values are two-digit strings "00" to "23", and OnNavigatedTo compares against
                // them as text. For example, i = 7 gives Value "07" and DisplayName "07H".
                ListTime.Add(new TimeObject() { DisplayName = i.ToString("00") + "H", Value = i.ToString("00") });
            }
        }

        private void OnTappedTime(object args)
        {
            SafeExecute(async () =>
            {
                var itemTappedEventArgs = args as Syncfusion.ListView.XForms.ItemTappedEventArgs;
                var timeObject = itemTappedEventArgs.ItemData as TimeObject;
                NavigationParameters parameters = new NavigationParameters();
                // Picking the all-hours entry returns the same value as OnClearTime, so the caller
                // sees no difference between the two.
                parameters.Add("AlertTime", timeObject.Value != "AllTime" ? timeObject.Value : "");
                await NavigationService.GoBackAsync(parameters);
            });
        }

        private void OnClearTime()
        {
            SafeExecute(async () =>
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("AlertTime", "");
                await NavigationService.GoBackAsync(parameters);
            });
        }
    }

    /// <summary>
    /// Time object.
    /// </summary>
    public class TimeObject
    {
        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value { get; set; }
    }
}
