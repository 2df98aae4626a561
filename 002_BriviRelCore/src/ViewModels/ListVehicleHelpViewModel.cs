/*
 * A view model that adds nothing of its own to its base class.
 */
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    public class ListVehicleHelpViewModel : ViewModelBase
    {
        #region Contructor
        /// <summary>
        /// Passes the navigation service unchanged to the base constructor.
        /// </summary>
        public ListVehicleHelpViewModel(INavigationService navigationService)
       : base(navigationService)
        {
        }
        #endregion
    }
}
