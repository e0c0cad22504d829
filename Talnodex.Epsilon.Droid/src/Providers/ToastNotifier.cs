using Talnodex.Epsilon.Interfaces;
using Android.Widget;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(Talnodex.Epsilon.Droid.Providers.ToastNotifier))]

namespace Talnodex.Epsilon.Droid.Providers
{
    /// <summary>
    /// Shows only the description as a short toast, and title, type, duration and context are not
    /// used.
    /// </summary>
    public class ToastNotifier : IToastNotifier
    {
        public Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null)
        {
            var completionSource = new TaskCompletionSource<bool>();

            Toast.MakeText(Forms.Context, description, ToastLength.Short).Show();

            // This task is never completed, so awaiting it never returns.
            return completionSource.Task;
        }
    }
}
