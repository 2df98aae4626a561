using System;
using System.IO;
using System.Threading.Tasks;
using BriviRel.Core.Helpers;
using BriviRel;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriviRel.Tests
{
    /// <summary>Starts the app as the phone's head does, on the headless platform, with fresh settings.</summary>
    public static class AppHost
    {
        private class PlatformInitializer : IPlatformInitializer
        {
            private readonly Action<IContainerRegistry> register;

            public PlatformInitializer(Action<IContainerRegistry> register = null)
            {
                this.register = register;
            }

            public void RegisterTypes(IContainerRegistry containerRegistry) => register?.Invoke(containerRegistry);
        }

        static AppHost()
        {
            Environment.SetEnvironmentVariable("BRIVIREL_PREFERENCES", Path.Combine(Path.GetTempPath(), $"brivirel-tests-{Guid.NewGuid()}.json"));
            HeadlessPlatform.Init();
        }

        public static void ClearSettings() => Preferences.Clear();

        public static SyviNex Start() => Load(new SyviNex(new PlatformInitializer()));

        /// <summary>Starts the app with the head's own registrations, which the app's registrations override.</summary>
        public static SyviNex Start(Action<IContainerRegistry> register) => Load(new SyviNex(new PlatformInitializer(register)));

        private static SyviNex Load(SyviNex app)
        {
            HeadlessPlatform.LoadApplication(app);
            return app;
        }

        /// <summary>The page the user sees: the top of the modal stack, inside any navigation page.</summary>
        public static Page Shown(Application app)
        {
            var page = app.MainPage.Navigation.ModalStack.Count > 0 ? app.MainPage.Navigation.ModalStack[^1] : app.MainPage;
            while (page is NavigationPage navigationPage)
            {
                page = navigationPage.CurrentPage;
            }
            return page;
        }
    
        /// <summary>Opens "/MainPage" as the app does after sign-in and waits until it has loaded the vehicles online.</summary>
        public static async Task OpenMainPageAsync()
        {
            var container = PrismApplicationBase.Current.Container;
            var loaded = new TaskCompletionSource<bool>();
            BriviRel.Core.StaticSettings.ListVehicleOnline = null;
            container.Resolve<IEventAggregator>().GetEvent<OnReloadVehicleOnline>().Subscribe(x => loaded.TrySetResult(x));
            await container.Resolve<INavigationService>().NavigateAsync("/MainPage");
            await loaded.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }
    }
}
