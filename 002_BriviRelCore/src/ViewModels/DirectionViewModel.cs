/*
 * Hosts two child view models, one for finding directions by point and one by route, and builds
 * both from the same navigation, direction and geocode services. Only the point child also gets
 * the recent-location store. Each lifecycle call is handled by the base class first, then passed
 * on to both children.
 */
using Prism.Navigation;
using BriviRel.Service;
using BriviRel.Entities;

namespace BriviRel.Core.ViewModels
{
    public class DirectionViewModel : ViewModelBase
    {
        readonly IDirectionService _directionService;
        readonly IGeocodeService _geocodeService;
        /// <summary>
        /// Handed only to the point child; the route child has no access to recent locations.
        /// </summary>
        readonly IRealmBaseService<RecentLocationRealm, RecentLocationResponse> _realmBaseService;

        FindByPointViewModel findByPointViewModel;
        public FindByPointViewModel FindByPointViewModel
        {
            get { return findByPointViewModel; }
            set { SetProperty(ref findByPointViewModel, value); }
        }

        FindByRouteViewModel findByRouteViewModel;
        public FindByRouteViewModel FindByRouteViewModel
        {
            get { return findByRouteViewModel; }
            set { SetProperty(ref findByRouteViewModel, value); }
        }

        public DirectionViewModel(INavigationService navigationService,
            IDirectionService directionService,
            IGeocodeService geocodeService,
            IRealmBaseService<RecentLocationRealm, RecentLocationResponse> realmBaseService)
            : base(navigationService)
        {
            _directionService = directionService;
            _geocodeService = geocodeService;
            _realmBaseService = realmBaseService;

            // Children are created here, not injected, so they exist before Initialize reaches
            // them and they share this view model's service instances.
            FindByPointViewModel = new FindByPointViewModel(navigationService, _directionService, _geocodeService,
                _realmBaseService);
            FindByRouteViewModel = new FindByRouteViewModel(navigationService, _directionService, _geocodeService);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Both children get the same parameters object, point child first, then route child.
            FindByPointViewModel.Initialize(parameters);
            FindByRouteViewModel.Initialize(parameters);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Same order as Initialize: base first, then the point child, then the route child.
            FindByPointViewModel.OnNavigatedTo(parameters);
            FindByRouteViewModel.OnNavigatedTo(parameters);
        }
    }
}
