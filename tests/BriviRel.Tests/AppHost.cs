using System;
using System.IO;
using BriviRel;
using Prism;
using Prism.Ioc;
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
    }
}
