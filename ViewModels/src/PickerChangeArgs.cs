/*
 * Immutable event data holding a picker's previous and new value and the name of the changed
 * property.
 */
using System;

namespace ViewModels
{
	public class PickerChangeArgs<T> : EventArgs
	{
		public T OldValue { get; }

		public T NewValue { get; }

		public string PropertyName { get; }

		public PickerChangeArgs(T oldValue, T newValue, string propertyName)
		{
			OldValue = oldValue;
			NewValue = newValue;
			PropertyName = propertyName;
		}
	}
}
