/*
 * A view model that adds nothing to ViewModelBase and hands the navigation service straight to the
 * base constructor.
 */
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    public class BaseNavigationPageViewModel : ViewModelBase
    {
        public BaseNavigationPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }
    }
}
