/*
 * Carries old and new nullable dates to event handlers; either may be null, and both stay fixed
 * after construction.
 */
using System;

namespace Pelravel.CustomForms {
    public class DateTimeChangedEventArgs : EventArgs {
        public DateTimeChangedEventArgs(DateTime? oldDate, DateTime? newDate) {
            OldDate = oldDate;
            NewDate = newDate;
        }

        public DateTime? NewDate { get; private set; }
        public DateTime? OldDate { get; private set; }
    }
}
