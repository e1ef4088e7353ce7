/*
 * Event data for a scroll: whether it was a fling, and its direction, which may be null.
 */
using System;

namespace Pelravel.CustomForms
{
    public class ScrolledEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are set only here, because the setters are private; a null direction is
        /// stored unchanged.
        /// </summary>
        public ScrolledEventArgs(bool isFling, bool? scrollingUp)
        {
            IsFling = isFling;
            WasScrollingUp = scrollingUp;
        }

        public bool IsFling { get; private set; }

        public bool? WasScrollingUp { get; private set; }
    }
}
