using System;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// RequestMoreTimePopup's view model: the minutes chosen on the slider go back to the page that
    /// opened it as "RequestMoreTime"; closing gives nothing back.
    /// </summary>
    public class RequestMoreTimePopupViewModel : ViewModelBase
    {
        public DelegateCommand<object> SetTimeValueCommand { get; }

        public DelegateCommand ClosePopupCommand { get; }

        public RequestMoreTimePopupViewModel(INavigationService navigationService) : base(navigationService)
        {
            SetTimeValueCommand = new DelegateCommand<object>(value => SafeExecute(async () =>
                await NavigationService.GoBackAsync(new NavigationParameters { { "RequestMoreTime", (int)Math.Round(Convert.ToDouble(value)) } })));
            ClosePopupCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.GoBackAsync()));
        }
    }
}
