using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>Base of the view models of the pages shown before sign-in.</summary>
    public class ViewModelBaseLogin : ViewModelBase
    {
        public ViewModelBaseLogin(INavigationService navigationService) : base(navigationService) { }
    }
}
