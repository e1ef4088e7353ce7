/*
 * Carries old and new nullable time spans to event handlers; either may be null, and both stay
 * fixed after construction.
 */
using System;

namespace Pelravel.CustomForms {
    public class TimeSpanChangedEventArgs : EventArgs {
        public TimeSpan? OldTimeSpan { get; private set; }
        public TimeSpan? NewTimeSpan { get; private set; }
        public TimeSpanChangedEventArgs(TimeSpan? oldTimeSpan, TimeSpan? newTimeSpan) {
            OldTimeSpan = oldTimeSpan;
            NewTimeSpan = newTimeSpan;
        }
    }
}
