using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BriviRel.Entities;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Base of the app's view models: the services every page uses and the navigation hooks, which
    /// the subclasses override.
    /// </summary>
    public class ViewModelBase : BindableBase, IInitialize, INavigationAware, IDestructible
    {
        public ViewModelBase(INavigationService navigationService) : this(navigationService, null) { }

        public ViewModelBase(INavigationService navigationService, IPageDialogService pageDialog)
        {
            NavigationService = navigationService;
            PageDialog = pageDialog ?? PrismApplicationBase.Current.Container.Resolve<IPageDialogService>();
            EventAggregator = PrismApplicationBase.Current.Container.Resolve<IEventAggregator>();
        }

        public INavigationService NavigationService { get; }

        public IPageDialogService PageDialog { get; }

        public IEventAggregator EventAggregator { get; }

        /// <summary>The signed-in user.</summary>
        public LoginResponse UserInfo => StaticSettings.User;

        private bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        public virtual void Initialize(INavigationParameters parameters) { }

        public virtual void OnNavigatedFrom(INavigationParameters parameters) { }

        public virtual void OnNavigatedTo(INavigationParameters parameters) { }

        public void Destroy() => OnDestroy();

        public virtual void OnDestroy() { }

        /// <summary>Runs the action; an error is written to the debug log instead of ending the app.</summary>
        public async Task SafeExecute(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
        }
    }
}
