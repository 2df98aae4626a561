using System;
using System.Collections.ObjectModel;
using BriviRel.Entities;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The month picker popup (SelectMonthCalendar). It opens on the month of "DataPicker" and, on
    /// OK, publishes the first day of the chosen month through SelectMonthEvent with the caller's
    /// "PickerType", then closes.
    /// </summary>
    public class SelectMonthCalendarViewModel : ViewModelBase
    {
        public SelectMonthCalendarViewModel(INavigationService navigationService) : base(navigationService)
        {
            IgreeSelectedTimeCommand = new DelegateCommand(() => SafeExecute(Agree));
            CloseTimePagePopupCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.GoBackAsync()));
            SetMonth(DateTime.Today);
        }

        public DelegateCommand IgreeSelectedTimeCommand { get; }

        public DelegateCommand CloseTimePagePopupCommand { get; }

        private ObservableCollection<object> selectedTime;
        /// <summary>The month and the year, as the month picker's columns hold them ("07", "2024").</summary>
        public ObservableCollection<object> SelectedTime
        {
            get => selectedTime;
            set => SetProperty(ref selectedTime, value);
        }

        public int PickerType { get; private set; }

        public override void Initialize(INavigationParameters parameters)
        {
            if (parameters.TryGetValue("DataPicker", out DateTime date))
            {
                SetMonth(date);
            }
            if (parameters.TryGetValue("PickerType", out int pickerType))
            {
                PickerType = pickerType;
            }
        }

        private void SetMonth(DateTime date)
        {
            SelectedTime = new ObservableCollection<object> { date.Month.ToString("00"), date.Year.ToString() };
        }

        private async System.Threading.Tasks.Task Agree()
        {
            var month = new DateTime(int.Parse(SelectedTime[1].ToString()), int.Parse(SelectedTime[0].ToString()), 1);
            EventAggregator.GetEvent<SelectMonthEvent>().Publish(new PickerDateResponse { Value = month, PickerType = PickerType });
            await NavigationService.GoBackAsync();
        }
    }
}
