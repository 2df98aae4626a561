// The phone's head (MainActivity) on the headless platform: starts Forms, creates the app on the
// UI thread and prints the page that it shows.
using System;
using BriviRel;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;

internal class PlatformInitializer : IPlatformInitializer
{
    public void RegisterTypes(IContainerRegistry containerRegistry) { }
}

internal static class Program
{
    private static void Main()
    {
        HeadlessPlatform.Init();
        var app = HeadlessPlatform.LoadApplication(() => new SyviNex(new PlatformInitializer()));
        HeadlessPlatform.Invoke(() =>
        {
            var page = app.MainPage;
            while (page is NavigationPage navigationPage)
            {
                page = navigationPage.CurrentPage;
            }
            Console.WriteLine($"{page?.GetType().Name}: {page?.Title}");
        });
    }
}
