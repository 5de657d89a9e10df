// Stand-in for Xamarin.Essentials (not served usable here): no UI thread of its own, so work runs at once on the caller's thread.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            action();
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            return funcTask();
        }
    }
}
