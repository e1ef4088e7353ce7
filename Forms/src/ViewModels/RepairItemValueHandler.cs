/*
 * Decides when a picker value counts as changed and routes saving either to an injected callback
 * or to the base handler. It also holds a change callback taking the cell info, old value, new
 * value and a required flag.
 */
using Common.Helpers;
using Common.Models;
using Models = Common.Models;
using IEntity = Pelravel.Common.Models.IIdentifiableObject;
using Common.Models.Generated;
using Common.Services;
using Pelravel.Common.Models;
using SQLite;
using System;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    public class RepairItemValueHandler<T, TInfo> : EntityPickerValueHandler<T> 
        where T : class, IEntity
        where TInfo : IPickerCellInfo<T>
    {
        public RepairItemValueHandler(Func<Task<int>> saveEntityOperation = null, Func<TInfo, T, T, bool, Task> handleChangeOperation = null)
        {
            SaveEntityPropertyOperation = saveEntityOperation;
            HandleChangeOperation = handleChangeOperation;
        }

        public Func<TInfo, T, T, bool, Task> HandleChangeOperation { get; set; }
        public Func<Task<int>> SaveEntityPropertyOperation { get; set; }


        /// <summary>
        /// A null new value always counts as a change; otherwise ids are compared. For example, ids
        /// 5 and 5 give false, while an old null and a new id 5 give true.
        /// </summary>
        public override bool ShouldChange(T oldValue, T newValue) => newValue != null ? !newValue.Id.Equals(oldValue?.Id) : true;

        public override async Task<int> SaveEntityProperty<TInf>(TInf propertyInfo, params object[] args)
        {

            // The injected callback receives neither propertyInfo nor args. Only the base path
            // uses them.
            return SaveEntityPropertyOperation != null ? await SaveEntityPropertyOperation.Invoke() : await base.SaveEntityProperty(propertyInfo, args);
        }
    }
}
