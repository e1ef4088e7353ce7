/*
 * Presents a user-defined text field as an editable cell. The stored text is used as the value as
 * is, with no parsing. Saves run SaveEntityProperty, which puts the string into the user-defined
 * dictionary matching the record and its table, then writes that dictionary's serialized form with
 * one UPDATE.
 */
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using ViewModels;

namespace Forms
{
    public class UserDefinedStringCellViewModel : EntityStringCellViewModel
    {
        /// <summary>
        /// The record whose dictionaries are updated; its runtime type name is the table in the
        /// SQL.
        /// </summary>
        private readonly ModelEntity _model;
        private readonly string _bindName;

        public UserDefinedStringCellViewModel(UserDefinedField field, ModelEntity modelEntity) : base(
            UserDefinedFieldHelper.GetValue(field, modelEntity),
            null,
            DependencyManager.GetInfo(x => x.CreateProperty<string>()), 
            -1
        )
        {
            _model = modelEntity;
            _bindName = field.BindName;
            PropertyName = field.BindName;
            Info.UserDefinedTable = field.TableName;
            Info.UserDefinedType = field.Type;
            Info.UserDefinedFieldId = field.Id;

            EntityType = modelEntity.GetType().Name;
            // The cell's saves go to SaveEntityProperty instead of the default save.
            ValueHandler = new UserDefinedValueHandler<string>(SaveEntityProperty);
        }
        protected Task<int> SaveEntityProperty()
        {
            string serializedDic = null;
            string sql = null;
            // Stored exactly as edited, so an empty cell stores whatever Value holds, including
            // null.
            var newValue = Value;

            var punchClock = _model as PunchClock;

            var isActualTimePunchClockUdf =
                UserDefinedFieldHelper.IsActualTimePunchClockUdf(EntityType, Info.UserDefinedTable);
            var isOrderLinePunchClockUdf = UserDefinedFieldHelper.IsOrderLinePunchClockUdf(EntityType, Info.UserDefinedTable);

            // The punch-clock dictionaries are used only when the record is a PunchClock; any
            // other record writes UserDefinedValuesFromServer.
            if (isActualTimePunchClockUdf && (punchClock != null))
            {
                punchClock.ActualTimeUserDefinedValues[_bindName] = newValue;
                serializedDic = punchClock.SerializedActualTimeUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(PunchClock.SerializedActualTimeUserDefinedValues)}' = ? WHERE Id = ?";
            }
            else if (isOrderLinePunchClockUdf && (punchClock != null))
            {
                punchClock.OrderLineUserDefinedValues[_bindName] = newValue;
                // The serialized text is read only after the entry has been set.
                serializedDic = punchClock.SerializedOrderLineUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(PunchClock.SerializedOrderLineUserDefinedValues)}' = ? WHERE Id = ?";
            }
            else
            {
                _model.UserDefinedValuesFromServer[_bindName] = newValue;
                serializedDic = _model.SerializedUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(ModelEntity.SerializedUserDefinedValues)}' = ? WHERE Id = ?";
            }
            // Runs the UPDATE with the serialized dictionary and EntityId, returning the int
            // result.
            return DatabaseHelper.Instance.ExecuteAsync(sql, serializedDic, EntityId);
        }
    }
}
