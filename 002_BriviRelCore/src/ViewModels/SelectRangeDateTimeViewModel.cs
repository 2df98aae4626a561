/*
 * Keeps a start and an end date-time and routes every edit from the calendar or the time picker to
 * whichever end is active. SetActive picks the end, colours the two labels and loads that end into
 * SelectedDate and SelectedTime; the calendar command and the SelectedTime setter then both write
 * through SetActiveDate. Initialize takes the caller's ends, and Agree checks their order before
 * going back with them.
 */
using System;
using System.Collections.ObjectModel;
using BriviRel.Core.Resources;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The page that picks a range of date-times (SelectRangeDateTime). It opens on "StartDate" and
    /// "EndDate"; the calendar and the time picker edit the end that is active (the start at
    /// first, a tap on either end makes it active). Confirm goes back with both ends, as
    /// "StartDate" and "EndDate", when the start is not after the end.
    /// </summary>
    public class SelectRangeDateTimeViewModel : ViewModelBase
    {
        /// <summary>
        /// Read by ActiveDate and SetActiveDate, so it decides which end every edit lands on.
        /// </summary>
        private bool isStartActive = true;

        public SelectRangeDateTimeViewModel(INavigationService navigationService) : base(navigationService)
        {
            SelectActiveStartDateCommand = new DelegateCommand(() => SetActive(true));
            SelectActiveEndDateCommand = new DelegateCommand(() => SetActive(false));
            // Example: with the end active at 16:45 and the calendar moved to another day, the end
            // becomes that day at 16:45.
            OnSelectionChangedCommand = new DelegateCommand(() => SetActiveDate(SelectedDate.Date + ActiveDate.TimeOfDay));
            AggreeCommand = new DelegateCommand(() => SafeExecute(Agree));
            CancelCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.GoBackAsync()));
            SetActive(true);
        }

        public DelegateCommand SelectActiveStartDateCommand { get; }

        public DelegateCommand SelectActiveEndDateCommand { get; }

        /// <summary>The calendar's choice: the active end takes its day and keeps its time.</summary>
        public DelegateCommand OnSelectionChangedCommand { get; }

        public DelegateCommand AggreeCommand { get; }

        public DelegateCommand CancelCommand { get; }

        private DateTime startDate = DateTime.Today;
        public DateTime StartDate
        {
            get => startDate;
            set => SetProperty(ref startDate, value);
        }

        /// <summary>
        /// Without parameters the range runs from today's midnight up to the moment the page was
        /// built.
        /// </summary>
        private DateTime endDate = DateTime.Now;
        public DateTime EndDate
        {
            get => endDate;
            set => SetProperty(ref endDate, value);
        }

        private DateTime selectedDate;
        public DateTime SelectedDate
        {
            get => selectedDate;
            set => SetProperty(ref selectedDate, value);
        }

        private ObservableCollection<object> selectedTime;
        /// <summary>Hour and minute ("07", "05"); a new choice sets the active end's time.</summary>
        public ObservableCollection<object> SelectedTime
        {
            get => selectedTime;
            set
            {
                // Only a pair of numeric strings is applied; any other value is stored but leaves
                // both ends unchanged.
                if (SetProperty(ref selectedTime, value) && value?.Count == 2
                    && int.TryParse(value[0]?.ToString(), out var hour) && int.TryParse(value[1]?.ToString(), out var minute))
                {
                    // Example: an active end at 14:30 given {"07", "05"} becomes 07:05 on the same
                    // day, with seconds dropped.
                    SetActiveDate(ActiveDate.Date.AddHours(hour).AddMinutes(minute));
                }
            }
        }

        private Color bgActiveStartDate;
        public Color BgActiveStartDate
        {
            get => bgActiveStartDate;
            set => SetProperty(ref bgActiveStartDate, value);
        }

        private Color textcolorActiveStartDate;
        public Color TextcolorActiveStartDate
        {
            get => textcolorActiveStartDate;
            set => SetProperty(ref textcolorActiveStartDate, value);
        }

        private Color bgActiveEndDate;
        public Color BgActiveEndDate
        {
            get => bgActiveEndDate;
            set => SetProperty(ref bgActiveEndDate, value);
        }

        private Color textcolorActiveEndDate;
        public Color TextcolorActiveEndDate
        {
            get => textcolorActiveEndDate;
            set => SetProperty(ref textcolorActiveEndDate, value);
        }

        private DateTime ActiveDate => isStartActive ? StartDate : EndDate;

        public override void Initialize(INavigationParameters parameters)
        {
            if (parameters.TryGetValue("StartDate", out DateTime start))
            {
                StartDate = start;
            }
            if (parameters.TryGetValue("EndDate", out DateTime end))
            {
                EndDate = end;
            }
            // Runs again after the parameters so the start is active and the pickers show the
            // passed start rather than the constructor's default.
            SetActive(true);
        }

        /// <summary>Makes one end active: it is shown in the primary colour and loaded into the calendar and the time picker.</summary>
        private void SetActive(bool start)
        {
            isStartActive = start;
            // Falls back to dark blue when there is no running application or no PrimaryColor
            // resource.
            var primary = Application.Current?.Resources.TryGetValue("PrimaryColor", out var color) == true ? (Color)color : Color.DarkBlue;
            BgActiveStartDate = start ? primary : Color.White;
            TextcolorActiveStartDate = start ? Color.White : Color.Black;
            BgActiveEndDate = start ? Color.White : primary;
            TextcolorActiveEndDate = start ? Color.Black : Color.White;
            // SelectedDate is set before SelectedTime because the new SelectedTime calls back into
            // SetActiveDate, which rebuilds the active end from its date. As a result the active
            // end is rounded down to whole minutes each time it is activated.
            SelectedDate = ActiveDate.Date;
            SelectedTime = new ObservableCollection<object> { ActiveDate.Hour.ToString("00"), ActiveDate.Minute.ToString("00") };
        }

        private void SetActiveDate(DateTime value)
        {
            if (isStartActive)
            {
                StartDate = value;
            }
            else
            {
                EndDate = value;
            }
        }

        private async System.Threading.Tasks.Task Agree()
        {
            // Equal ends pass; only a start later than the end is refused, and the page stays
            // open.
            if (StartDate > EndDate)
            {
                DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorFromDateBiggerToDate);
                return;
            }
            // Both ends are returned, even when only one was edited.
            await NavigationService.GoBackAsync(new NavigationParameters { { "StartDate", StartDate }, { "EndDate", EndDate } });
        }
    }
}
