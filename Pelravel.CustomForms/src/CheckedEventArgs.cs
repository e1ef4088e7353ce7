/*
 * Carries one boolean value to event handlers; it is fixed once constructed.
 */
using System;

namespace Pelravel.CustomForms {
    public class CheckedEventArgs : EventArgs {
        public CheckedEventArgs(bool value) {
            Value = value;
        }

        public bool Value { get; private set; }
    }

}
