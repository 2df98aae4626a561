// Stand-in for Xamarin.Essentials.MainThread (the served package throws off a phone): hands the
// action to Xamarin.Forms' own main-thread dispatcher.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }
    }
}
