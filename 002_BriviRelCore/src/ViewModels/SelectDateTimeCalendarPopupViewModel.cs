using Prism.Commands;
using Prism.Events;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The date-time picker popup (SelectDateTimeCalendarPopup): SelectDateTimeCalendar's picker,
    /// whose page names the OK command AgreeCommand.
    /// </summary>
    public class SelectDateTimeCalendarPopupViewModel : SelectDateTimeCalendarViewModel
    {
        public SelectDateTimeCalendarPopupViewModel(INavigationService navigationService, IEventAggregator eventAggregator)
            : base(navigationService, eventAggregator)
        {
        }

        public DelegateCommand AgreeCommand => AggreeCommand;
    }
}
