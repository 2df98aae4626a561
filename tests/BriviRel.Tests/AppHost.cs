using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BriviRel.Core.Helpers;
using BriviRel;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestFramework("BriviRel.Tests.UIThreadTestFramework", "BriviRel.Tests")]

namespace BriviRel.Tests
{
    /// <summary>
    /// Starts the app as the phone's head does, on the headless platform's UI thread, with fresh
    /// settings; what the tests read of the app, they read on that thread.
    /// </summary>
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

        public static SyviNex Start() => HeadlessPlatform.LoadApplication(() => new SyviNex(new PlatformInitializer()));

        /// <summary>Starts the app with the head's own registrations, which the app's registrations override.</summary>
        public static SyviNex Start(Action<IContainerRegistry> register) => HeadlessPlatform.LoadApplication(() => new SyviNex(new PlatformInitializer(register)));

        /// <summary>The page the user sees: the top of the modal stack, inside any navigation page.</summary>
        public static Page Shown(Application app) => HeadlessPlatform.Invoke(() =>
        {
            var page = app.MainPage.Navigation.ModalStack.Count > 0 ? app.MainPage.Navigation.ModalStack[^1] : app.MainPage;
            while (page is NavigationPage navigationPage)
            {
                page = navigationPage.CurrentPage;
            }
            return page;
        });

        /// <summary>Taps the title bar's menu on the main page's tab shown, then the item of the menu key, as the user does.</summary>
        public static async Task OpenMenuItemAsync(Application app, string menuKey)
        {
            ((BriviRel.Core.ViewModels.ViewModelBase)((TabbedPage)app.MainPage).CurrentPage.BindingContext).PushMenuItemLookUpPageCommand.Execute(null);
            BriviRel.Core.ViewModels.MenuItemLookUpViewModel menu = null;
            await Until(() => (menu = Shown(app).BindingContext as BriviRel.Core.ViewModels.MenuItemLookUpViewModel)?.ListMenuItems.Any() == true, 10000);
            menu.SelectMenuItemCommand.Execute(new Syncfusion.ListView.XForms.ItemTappedEventArgs(menu.ListMenuItems.Single(x => x.MenuKey == menuKey)));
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

        /// <summary>Waits until the condition, checked on the UI thread, holds; fails with the page and dialogs shown once the time is out.</summary>
        public static async Task Until(Func<bool> condition, int timeoutMs)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!HeadlessPlatform.Invoke(condition))
            {
                if (DateTime.UtcNow > end)
                {
                    var shown = HeadlessPlatform.Invoke(() => PopupNavigation.Instance.PopupStack.LastOrDefault() ?? (Application.Current?.MainPage == null ? null : Shown(Application.Current)));
                    lock (HeadlessPlatform.Shown)
                    {
                        Assert.Fail($"shown: {shown?.GetType().Name}; {string.Join(" / ", HeadlessPlatform.Shown.TakeLast(3))}");
                    }
                }
                await Task.Delay(20);
            }
        }
    }

    /// <summary>
    /// Runs the tests on the headless platform's UI thread, as the user's taps and typing come on a
    /// phone: what a test does and reads runs between the app's own work there, and its awaits
    /// (Task.Delay, Until) let that work go on.
    /// </summary>
    public class UIThreadTestFramework : XunitTestFramework
    {
        public UIThreadTestFramework(IMessageSink messageSink) : base(messageSink) { }

        protected override ITestFrameworkExecutor CreateExecutor(AssemblyName assemblyName) => new Executor(assemblyName, SourceInformationProvider, DiagnosticMessageSink);

        private class Executor : XunitTestFrameworkExecutor
        {
            public Executor(AssemblyName assemblyName, ISourceInformationProvider sourceInformationProvider, IMessageSink diagnosticMessageSink)
                : base(assemblyName, sourceInformationProvider, diagnosticMessageSink) { }

            protected override async void RunTestCases(IEnumerable<IXunitTestCase> testCases, IMessageSink executionMessageSink, ITestFrameworkExecutionOptions executionOptions)
            {
                using var runner = new Runner(TestAssembly, testCases, DiagnosticMessageSink, executionMessageSink, executionOptions);
                await runner.RunAsync();
            }
        }

        private class Runner : XunitTestAssemblyRunner
        {
            public Runner(ITestAssembly testAssembly, IEnumerable<IXunitTestCase> testCases, IMessageSink diagnosticMessageSink, IMessageSink executionMessageSink, ITestFrameworkExecutionOptions executionOptions)
                : base(testAssembly, testCases, diagnosticMessageSink, executionMessageSink, executionOptions) { }

            protected override Task<RunSummary> RunTestCollectionAsync(IMessageBus messageBus, ITestCollection testCollection, IEnumerable<IXunitTestCase> testCases, CancellationTokenSource cancellationTokenSource)
            {
                HeadlessPlatform.Init();
                return HeadlessPlatform.Invoke(() => base.RunTestCollectionAsync(messageBus, testCollection, testCases, cancellationTokenSource));
            }
        }
    }
}
