// Stand-in for Prism.Forms (Prism; not served by any registry here): the application base that
// builds the container, wires view models to their pages and hands App its NavigationService.
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        private readonly IPlatformInitializer platformInitializer;

        protected PrismApplicationBase(IPlatformInitializer platformInitializer)
        {
            this.platformInitializer = platformInitializer;
            InitializeInternal();
        }

        public new static PrismApplicationBase Current => (PrismApplicationBase)Application.Current;

        public IContainerProvider Container => ContainerExtension;

        protected IContainerExtension ContainerExtension { get; private set; }

        protected INavigationService NavigationService { get; private set; }

        protected abstract IContainerExtension CreateContainerExtension();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            // Unlike Prism, which also registers further services here, such as the device service
            // and the module catalog and manager, this stub registers only these three.
            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            containerRegistry.RegisterSingleton<IPageDialogService, PageDialogService>();
            containerRegistry.Register<INavigationService, PageNavigationService>();
        }

        private void InitializeInternal()
        {
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) =>
            {
                // Each view model gets a navigation service that navigates from its own page.
                var navigationService = Container.Resolve<INavigationService>();
                if (navigationService is PageNavigationService pageNavigation)
                {
                    pageNavigation.Page = view as Page ?? (view as Element)?.Parent as Page;
                }
                return Container.Resolve(type, (typeof(INavigationService), navigationService));
            });
            ContainerExtension = CreateContainerExtension();
            ContainerExtension.RegisterInstance(typeof(IContainerProvider), ContainerExtension);
            RegisterRequiredTypes(ContainerExtension);
            platformInitializer?.RegisterTypes(ContainerExtension);
            RegisterTypes(ContainerExtension);
            ContainerExtension.FinalizeExtension();
            NavigationService = Container.Resolve<INavigationService>();
            OnInitialized();
        }
    }
}
