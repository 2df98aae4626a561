// Stand-in for the phone's Xamarin.Forms platform (Xamarin.Forms.Platform.Android, which needs
// Mono.Android and a device): what Forms asks of a platform, with no screen. Alerts and action
// sheets that pages show are printed and answered. As on a phone, one UI thread runs the app: its
// creation, the code after its awaits, BeginInvokeOnMainThread and timers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    public static class HeadlessPlatform
    {
        private static readonly object sync = new object();
        private static UIContext ui;

        /// <summary>What the user answers next, in order: a bool for an alert, a button text for an action sheet.</summary>
        public static Queue<object> Answers { get; } = new Queue<object>();

        /// <summary>Every alert, action sheet and toast shown, as "title: message".</summary>
        public static List<string> Shown { get; } = new List<string>();

        /// <summary>The UI thread's context: what it is handed runs there, in order.</summary>
        internal static SynchronizationContext Context => ui;

        internal static bool IsUIThread => ui != null && Thread.CurrentThread == ui.Thread;

        /// <summary>Does for this process what Forms.Init does on the phone, on the UI thread that it starts.</summary>
        public static void Init()
        {
            lock (sync)
            {
                if (ui != null)
                {
                    return;
                }
                ui = new UIContext();
            }
            Invoke(() =>
            {
                Device.PlatformServices = new HeadlessPlatformServices();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.Info = new HeadlessDeviceInfo();
                DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResourcesProvider>();
                MessagingCenter.Subscribe<Page, AlertArguments>(typeof(HeadlessPlatform), Page.AlertSignalName, (page, args) =>
                {
                    var answer = Answers.Count > 0 ? (bool)Answers.Dequeue() : args.Accept != null;
                    Show($"{args.Title}: {args.Message}", answer ? args.Accept : args.Cancel);
                    args.SetResult(answer);
                });
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(HeadlessPlatform), Page.ActionSheetSignalName, (page, args) =>
                {
                    var answer = Answers.Count > 0 ? (string)Answers.Dequeue() : args.Cancel;
                    Show($"{args.Title}: {string.Join(" | ", args.Buttons ?? new string[0])}", answer);
                    args.SetResult(answer);
                });
                // The app sends its toasts as "Toast" messages; the phone shows them over the page.
                MessagingCenter.Subscribe<object, string>(typeof(HeadlessPlatform), "Toast", (sender, text) => Show(text, "shown"));
            });
        }

        /// <summary>
        /// Does what the phone's activity does with LoadApplication: creates the app on the UI thread,
        /// so that its code after an await goes on there, and from now on the page the app shows
        /// (the top modal page, else the main page, inside its navigation and tabbed pages) is drawn
        /// and gets Appearing, and the page it replaces gets Disappearing.
        /// </summary>
        public static TApplication LoadApplication<TApplication>(Func<TApplication> create) where TApplication : Application
        {
            return Invoke(() =>
            {
                var application = create();
                new HeadlessScreen(application).Update();
                return application;
            });
        }

        /// <summary>Runs the function on the UI thread and waits for its result, as a test reads what the app shows.</summary>
        public static T Invoke<T>(Func<T> function)
        {
            if (IsUIThread)
            {
                return function();
            }
            var result = default(T);
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                ui.Post(_ =>
                {
                    try
                    {
                        result = function();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    done.Set();
                }, null);
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public static void Invoke(Action action) => Invoke(() => { action(); return true; });

        private static void Show(string text, string answer)
        {
            lock (Shown)
            {
                Shown.Add(text);
            }
            Console.WriteLine($"[dialog] {text} -> {answer}");
        }
    }

    /// <summary>The UI thread and its message loop: what is posted runs there, one at a time, in order.</summary>
    internal class UIContext : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new BlockingCollection<(SendOrPostCallback, object)>();

        public UIContext()
        {
            Thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            Thread.Start();
        }

        public Thread Thread { get; }

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state) => HeadlessPlatform.Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                }
                catch (Exception e)
                {
                    // On a phone this ends the app; here it is printed and the loop goes on.
                    Console.WriteLine($"[ui thread] unhandled: {e}");
                }
            }
        }
    }

    /// <summary>Follows the pages the app shows, as the phone's screen does.</summary>
    internal class HeadlessScreen
    {
        private static readonly PropertyInfo isPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        private readonly Application application;
        private Page shown;

        public HeadlessScreen(Application application)
        {
            this.application = application;
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    // The main page is no descendant that DescendantAdded reports: its tabs and stacks are followed here.
                    if (application.MainPage != null)
                    {
                        Watch(application.MainPage);
                        foreach (var element in application.MainPage.Descendants())
                        {
                            Watch(element);
                        }
                    }
                    Update();
                }
            };
            application.ModalPushed += (s, e) => Update();
            application.ModalPopped += (s, e) => Update();
            application.DescendantAdded += (s, e) => Watch(e.Element);
            application.DescendantRemoved += (s, e) => Update();
        }

        private void Watch(Element element)
        {
            if (element is NavigationPage navigationPage)
            {
                navigationPage.Pushed += (s, e) => Update();
                navigationPage.Popped += (s, e) => Update();
                navigationPage.PoppedToRoot += (s, e) => Update();
            }
            if (element is TabbedPage tabbedPage)
            {
                tabbedPage.CurrentPageChanged += (s, e) => Update();
            }
            Update();
        }

        public void Update()
        {
            var page = application.MainPage?.Navigation.ModalStack.LastOrDefault() ?? application.MainPage;
            while (true)
            {
                if (page is NavigationPage navigationPage && navigationPage.CurrentPage != null)
                {
                    page = navigationPage.CurrentPage;
                }
                else if (page is TabbedPage tabbedPage && tabbedPage.CurrentPage != null)
                {
                    page = tabbedPage.CurrentPage;
                }
                else
                {
                    break;
                }
            }
            if (page == shown)
            {
                return;
            }
            var previous = shown;
            shown = page;
            previous?.SendDisappearing();
            if (page != null)
            {
                for (Element element = page; element is VisualElement visual; element = element.Parent)
                {
                    isPlatformEnabled.SetValue(visual, true);
                }
                page.SendAppearing();
            }
        }
    }

    internal class HeadlessSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    internal class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    internal class HeadlessTicker : Ticker
    {
        private Timer timer;

        protected override void EnableTimer() => timer = new Timer(_ => HeadlessPlatform.Context.Post(__ => SendSignals(), null), null, 16, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    internal class HeadlessPlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !HeadlessPlatform.IsUIThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => HeadlessPlatform.Context.Post(_ => action(), null);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            var bytes = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        public void OpenUriAction(Uri uri) => Console.WriteLine($"[open] {uri}");

        /// <summary>
        /// The callback runs on the UI thread, the interval after its last run ended; a timer lives as
        /// long as the app that started it: once another app has started, it stops, as on a phone.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var app = Application.Current;
            Timer timer = null;
            timer = new Timer(_ => HeadlessPlatform.Context.Post(__ =>
            {
                if (Application.Current == app && callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    timer.Dispose();
                }
            }, null), null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() { }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>The app's own storage on the phone (where Forms caches the images it downloads): a folder of the machine's temp folder.</summary>
    internal class AppStorage : IIsolatedStorageFile
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "BriviRel", "storage");

        private static string Full(string path) => Path.Combine(Root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
