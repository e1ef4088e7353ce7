using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ViewModels
{
    public abstract class ObservableViewModel : Disposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Protected virtual method used for testing the equality of the new BackingStore
        ///  value and its current backing store
        /// </summary>
        /// <typeparam name="T">The generic parameter used for this method
        ///  - can be any type (string, enumeration, ICollection, int, etc").</typeparam>
        /// <param name="value1">This value is the new value that has been passed 
        /// as the "value" parameter which will set the backing store.</param>
        /// <param name="value2">This value is the existing value that is in the 
        /// backing store of the object we wish to set.</param>
        /// <returns></returns>
        protected virtual bool DoesEqual<T>(T value1, T value2)
        {
            // Reference types without an Equals override compare by reference, so setting the same
            // instance again raises nothing.
            return EqualityComparer<T>.Default.Equals(value1, value2);
        }

        /// <summary>
        /// Method used for setting properties of the object that include
        /// functionality for Property Changed notification to the framework.
        /// </summary>
        /// <typeparam name="T">The generic type that we are setting and comparing properties for.</typeparam>
        /// 
        public void SetProperty<T>(ref T backingStore, T value, Action<T> onChanged = null,
            Func<T, T, bool> shouldChange = null, [CallerMemberName] string propertyName = null)
        {
            // shouldChange runs only when the values differ, and returning false vetoes the
            // change: the store stays as it was and nothing is raised.
            if (DoesEqual(backingStore, value) || shouldChange != null && !shouldChange(backingStore, value))
                return;

            // The store is updated before onChanged and the event, so both see the new value.
            backingStore = value;
            if (onChanged != null)
                onChanged(value);
            OnPropertyChanged(propertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Reads the handler once, so a concurrent unsubscribe cannot cause a null dereference.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
