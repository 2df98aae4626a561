/*
 * Opens on the day passed as "DataPicker" and keeps the caller's "PickerType". On OK it publishes
 * SelectedDate with that type through SelectDateEvent and then goes back. Cancel goes back without
 * publishing anything.
 */
using System;
using BriviRel.Entities;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The date picker popup (SelectDateCalendar). It opens on "DataPicker" and, on OK, publishes
    /// the chosen day through SelectDateEvent with the caller's "PickerType", then closes; Close
    /// only closes.
    /// </summary>
    public class SelectDateCalendarViewModel : ViewModelBase
    {
        public SelectDateCalendarViewModel(INavigationService navigationService) : base(navigationService)
        {
            AggreeCommand = new DelegateCommand(() => SafeExecute(Agree));
            CancelCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.GoBackAsync()));
        }

        public DelegateCommand AggreeCommand { get; }

        public DelegateCommand CancelCommand { get; }

        private DateTime selectDate = DateTime.Today;
        /// <summary>The month the calendar shows.</summary>
        public DateTime SelectDate
        {
            get => selectDate;
            set => SetProperty(ref selectDate, value);
        }

        /// <summary>
        /// The day the user picks, which is what Agree publishes; SelectDate only sets the month on
        /// show.
        /// </summary>
        private DateTime selectedDate = DateTime.Today;
        public DateTime SelectedDate
        {
            get => selectedDate;
            set => SetProperty(ref selectedDate, value);
        }

        public int PickerType { get; private set; }

        public override void Initialize(INavigationParameters parameters)
        {
            // Both the shown month and the picked day start on the passed date; without the key
            // both stay on today.
            if (parameters.TryGetValue("DataPicker", out DateTime date))
            {
                SelectDate = date;
                SelectedDate = date;
            }
            // Sent back unchanged with the chosen date; without the key it stays 0.
            if (parameters.TryGetValue("PickerType", out int pickerType))
            {
                PickerType = pickerType;
            }
        }

        private async System.Threading.Tasks.Task Agree()
        {
            // The event is published before the popup goes back, and both steps run inside the
            // SafeExecute call made by AggreeCommand.
            EventAggregator.GetEvent<SelectDateEvent>().Publish(new PickerDateResponse { Value = SelectedDate, PickerType = PickerType });
            await NavigationService.GoBackAsync();
        }
    }
}
