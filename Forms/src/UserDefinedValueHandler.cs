/*
 * Entity value handlers whose save, and in the two-parameter form also the change handling, can be
 * swapped for delegates given by a cell. When a delegate is null, each override falls back to the
 * base handler's behaviour.
 */
using System;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms
{
    public class UserDefinedValueHandler<T> : EntityValueHandler<T>
    {
        public UserDefinedValueHandler(Func<Task<int>> saveEntityOperation = null)
        {
            SaveEntityPropertyOperation = saveEntityOperation;
        }

        public Func<Task<int>> SaveEntityPropertyOperation { get; set; }

        public override Task<int> SaveEntityProperty<TInfo>(TInfo propertyInfo, params object[] args)
        {
            // The base save runs only when no operation was given; otherwise the delegate's task
            // is returned and the property info and arguments are ignored.
            return SaveEntityPropertyOperation == null ? base.SaveEntityProperty(propertyInfo, args) : SaveEntityPropertyOperation.Invoke();
        }
    }

    /// <summary>
    /// Like the single-parameter handler, but it can also take over HandleChange with a delegate
    /// that receives the typed cell info.
    /// </summary>
    public class UserDefinedValueHandler<T, TInfo> : EntityValueHandler<T>
        where TInfo : IPropertyCellInfo<T>
    {
        public UserDefinedValueHandler(Func<Task<int>> saveEntityOperation = null, Func<TInfo, T, T, bool, Task> handleChangeOperation = null)
        {
            SaveEntityPropertyOperation = saveEntityOperation;
            HandleChangeOperation = handleChangeOperation;
        }

        public Func<TInfo, T, T, bool, Task> HandleChangeOperation { get; set; }
        public Func<Task<int>> SaveEntityPropertyOperation { get; set; }

        /// <summary>
        /// The method's type parameter is named TInf because reusing TInfo would shadow the class's
        /// type parameter.
        /// </summary>
        public override Task<int> SaveEntityProperty<TInf>(TInf propertyInfo, params object[] args)
        {
            return SaveEntityPropertyOperation == null ? base.SaveEntityProperty(propertyInfo, args) : SaveEntityPropertyOperation.Invoke();
        }

        /// <summary>
        /// The old value, new value and required flag are passed on to the delegate in the same
        /// order they arrive.
        /// </summary>
        public override Task HandleChange<TInf>(TInf propertyInfo, T oldValue, T newValue, bool IsRequired)
        {
            // The cast throws unless propertyInfo is a TInfo.
            return HandleChangeOperation == null ? base.HandleChange(propertyInfo, oldValue, newValue, IsRequired) : HandleChangeOperation.Invoke((TInfo)(object)propertyInfo, oldValue, newValue, IsRequired);
        }
    }
}
