/*
 * Adds no state or commands of its own and only passes the navigation service to ViewModelBase.
 */
using BriviRel.Core.ViewModels;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GPSMobile.Core.Features
{
    public class KpiDriverMainViewModel : ViewModelBase
    {
        public KpiDriverMainViewModel(INavigationService navigationService) : base(navigationService) { }
    }
}
