/*
 * Backs a date-and-time picker popup opened through navigation. Initialize reads the starting date
 * and a picker kind from the parameters, keeps the date, and splits its time into zero-padded hour
 * and minute strings. Confirming rebuilds a DateTime from SelectedDate plus the parsed hour and
 * minute, publishes it on SelectDateTimeEvent, and navigates back; cancelling publishes the kept
 * original instead. Both commands share IsBusy, so a second tap during navigation is ignored.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using BriviRel.Entities;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    public class SelectDateTimeCalendarViewModel : ViewModelBase
    {
        readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Date received in Initialize; cancel sends it back so the caller's value comes out
        /// unchanged. Stays default if "DataPicker" was not passed.
        /// </summary>
        DateTime oldValue;

        public DelegateCommand AggreeCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }

        public SelectDateTimeCalendarViewModel(
            INavigationService navigationService,
            IEventAggregator eventAggregator
        )
            : base(navigationService)
        {
            _eventAggregator = eventAggregator;
            AggreeCommand = new DelegateCommand(IgreeSelectedTimeCommand);
            CancelCommand = new DelegateCommand(CloseTimePagePopupCommand);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            if (parameters == null)
                return;
            if (parameters.TryGetValue("DataPicker", out DateTime date))
            {
                oldValue = date;
                InitForm(date);
                SelectDate = date;
            }
            // Echoed in every response so a listener can tell which picker answered; stays 0 if
            // not passed.
            if (parameters.TryGetValue("PickerType", out short pickerType))
            {
                PickerType = pickerType;
            }
        }

        DateTime selectDate;
        public DateTime SelectDate
        {
            get { return selectDate; }
            set { SetProperty(ref selectDate, value); }
        }

        DateTime selectedDate;
        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set { SetProperty(ref selectedDate, value); }
        }

        ObservableCollection<Object> selectedtime;
        public ObservableCollection<Object> SelectedTime
        {
            get { return selectedtime; }
            set { SetProperty(ref selectedtime, value); }
        }

        public short PickerType { get; set; }

        void InitForm(DateTime date)
        {
            SelectedDate = date;
            // Index 0 is the hour and index 1 the minute, the order the confirm handler reads
            // them; 9:05 gives "09" and "05".
            SelectedTime = new ObservableCollection<object> { 
                date.Hour < 10 ? "0" + date.Hour.ToString() : date.Hour.ToString(),
                date.Minute < 10 ? "0" + date.Minute.ToString() : date.Minute.ToString()
            };
        }

        public async void CloseTimePagePopupCommand()
        {
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                var response = new PickerDateTimeResponse
                {
                    Value = oldValue,
                    PickerType = PickerType
                };
                _eventAggregator.GetEvent<SelectDateTimeEvent>().Publish(response);
                await NavigationService.GoBackAsync(null, true, true);
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodInfo.GetCurrentMethod().Name, ex);
            }
            finally
            {
                // Cleared even after a failure so both commands keep working.
                IsBusy = false;
            }
        }

        async void IgreeSelectedTimeCommand()
        {
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                // Null only when Initialize got no date; then nothing is published and the popup
                // stays open.
                if (SelectedTime != null)
                {
                    var hour = int.Parse(SelectedTime[0].ToString());
                    var minute = int.Parse(SelectedTime[1].ToString());
                    // Seconds become 0 and the day comes from SelectedDate, so "14" and "30" yield
                    // that day at 14:30:00. A parse failure is logged by the catch and nothing is
                    // published.
                    PickerDateTimeResponse response = new PickerDateTimeResponse
                    {
                        Value = new DateTime(SelectedDate.Year, SelectedDate.Month, SelectedDate.Day, hour, minute, 0),
                        PickerType = PickerType,
                    };
                    _eventAggregator.GetEvent<SelectDateTimeEvent>().Publish(response);
                    await NavigationService.GoBackAsync();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodInfo.GetCurrentMethod().Name, ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
