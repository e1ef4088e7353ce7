/*
 * Picker value handler that compares values by Id and hands saving to a delegate supplied by the
 * cell.
 */
using System;
using System.Threading.Tasks;
using Pelravel.Common.Models;
using ViewModels;

namespace Forms
{
    public class UserDefinedPickerValueHandler<T> : EntityPickerValueHandler<T> where T : class, IIdentifiableObject
    {
        public UserDefinedPickerValueHandler(Func<Task<int>> saveEntityOperation = null)
        {
            SaveEntityPropertyOperation = saveEntityOperation;
        }

        public override bool ShouldChange(T oldValue, T newValue)
        {
            // Returns true when the new value is null or its Id differs from the old one. For
            // example, old Id 5 and new Id 5 gives false; clearing to null gives true, even when
            // the old value was null.
            return newValue == null || !newValue.Id.Equals(oldValue?.Id);
        }

        public Func<Task<int>> SaveEntityPropertyOperation { get; set; }

        public override Task<int> SaveEntityProperty<TInfo>(TInfo propertyInfo, params object[] args)
        {
            // With no operation set, the result is a null task, not the base save.
            return SaveEntityPropertyOperation?.Invoke();
        }
    }
}
