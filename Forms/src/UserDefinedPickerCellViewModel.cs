/*
 * Shows a user-defined list field as a picker over the given list values, starting on the given
 * value. The base picker is built with a handler that has no save operation. The constructor then
 * replaces that handler with one bound to SaveEntityProperty, which stores the chosen item's Id in
 * the record's matching user-defined dictionary and updates its serialized column.
 * ReleaseManagedResources drops the references to the record and bind name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using ViewModels;

namespace Forms
{
    public class UserDefinedPickerCellViewModel : EntityPickerViewModel<UserDefinedListValue>
    {
        /// <summary>
        /// These fields are not readonly so that ReleaseManagedResources can clear them.
        /// </summary>
        private ModelEntity _model;
        private string _bindName;

        /// <summary>
        /// The field's list values, the current one chosen; a choice is saved into the record's
        /// user-defined values.
        /// </summary>
        public UserDefinedPickerCellViewModel(UserDefinedField field, ModelEntity modelEntity, UserDefinedListValue value, List<UserDefinedListValue> items)
            : base(value, items, new UserDefinedPickerValueHandler<UserDefinedListValue>(), DependencyManager.GetInfo(x => x.CreatePickerProperty<UserDefinedListValue>()), true)
        {
            _model = modelEntity;
            _bindName = field.BindName;
            PropertyName = field.BindName;
            Info.UserDefinedTable = field.TableName;
            Info.UserDefinedType = field.Type;
            Info.UserDefinedFieldId = field.Id;

            EntityType = modelEntity.GetType().Name;
            // This handler replaces the one passed to the base constructor, so saves now reach
            // SaveEntityProperty.
            ValueHandler = new UserDefinedPickerValueHandler<UserDefinedListValue>(SaveEntityProperty);
        }

        protected override void ReleaseManagedResources()
        {
            // Clears this class's own references before the base class releases its resources.
            _model = null;
            _bindName = null;

            base.ReleaseManagedResources();
        }

        protected Task<int> SaveEntityProperty()
        {
            string serializedDic = null;
            string sql = null;
            // Only the chosen item's Id is stored, not the item itself; an empty choice stores
            // null.
            var newValue = Value?.Id;

            var punchClock = _model as PunchClock;

            var isActualTimePunchClockUdf =
                UserDefinedFieldHelper.IsActualTimePunchClockUdf(EntityType, Info.UserDefinedTable);
            var isOrderLinePunchClockUdf = UserDefinedFieldHelper.IsOrderLinePunchClockUdf(EntityType, Info.UserDefinedTable);

            // The punch-clock dictionaries are written only when the record is a PunchClock and
            // the table check is true; otherwise the general dictionary is written.
            if (isActualTimePunchClockUdf && (punchClock != null))
            {
                punchClock.ActualTimeUserDefinedValues[_bindName] = newValue;
                serializedDic = punchClock.SerializedActualTimeUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(PunchClock.SerializedActualTimeUserDefinedValues)}' = ? WHERE Id = ?";
            }
            else if (isOrderLinePunchClockUdf && (punchClock != null))
            {
                punchClock.OrderLineUserDefinedValues[_bindName] = newValue;
                // The serialized text is read after the entry is set and becomes the first SQL
                // parameter.
                serializedDic = punchClock.SerializedOrderLineUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(PunchClock.SerializedOrderLineUserDefinedValues)}' = ? WHERE Id = ?";
            }
            else
            {
                _model.UserDefinedValuesFromServer[_bindName] = newValue;
                serializedDic = _model.SerializedUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(ModelEntity.SerializedUserDefinedValues)}' = ? WHERE Id = ?";
            }
            // Runs the UPDATE with EntityId as the second parameter and returns its int result.
            return DatabaseHelper.Instance.ExecuteAsync(sql, serializedDic, EntityId);
        }
    }
}
