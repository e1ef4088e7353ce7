using System;
using System.Collections.Generic;
using Common.Services;
using Xamarin.Forms;

namespace ServicePro.Droid
{
    /// <summary>
    /// Runs the shared code's data changes and punch-clock timers on the main thread, where the
    /// lists bound to the screen may be changed.
    /// </summary>
    public class PlatformTaskHelper : IPlatformTaskHelper
    {
        public void PerformDelete<TResult>(Action<TResult> removeAction, TResult input)
        {
            Device.BeginInvokeOnMainThread(() => removeAction(input));
        }

        public void PerformReset<TResult>(Action<IEnumerable<TResult>> resetAction, IEnumerable<TResult> items = null)
        {
            Device.BeginInvokeOnMainThread(() => resetAction(items));
        }

        public void PerformAction(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }

        /// <summary>
        /// The running punch clocks are kept by their page's timer, not by a foreground task here,
        /// so there is no ledger entry to take off.
        /// </summary>
        public void DeleteItemFromPunchClockLedger<TResult>(TResult item)
        {
        }
    }
}
