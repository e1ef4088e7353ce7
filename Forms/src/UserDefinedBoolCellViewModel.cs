/*
 * Yes/no cell for a user-defined field on a model entity. The constructor reads the field's
 * current value and records the field's table, type, id and bind name. It then installs a value
 * handler whose save writes the value back. Saving puts the value into one of the entity's
 * user-defined value dictionaries and stores that dictionary's serialized text in the matching
 * column of the entity's table.
 */
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using ViewModels;
using ViewModels.Infos;

namespace Forms
{
    public class UserDefinedBoolCellViewModel : EntityBoolCellViewModel
    {
        readonly ModelEntity _model;
        readonly string _bindName;

        /// <summary>
        /// The base gets no value handler; the handler installed at the end of this constructor is
        /// the one that saves.
        /// </summary>
        public UserDefinedBoolCellViewModel(UserDefinedField field, ModelEntity modelEntity) : base(Parse(UserDefinedFieldHelper.GetValue(field, modelEntity)), null, DependencyManager.GetInfo<PropertyCellInfo<bool?>>(x => x.CreateProperty<bool?>()))
        {
            _model = modelEntity;
            _bindName = field.BindName;

            Info.UserDefinedTable = field.TableName;
            Info.UserDefinedType = field.Type;
            Info.UserDefinedFieldId = field.Id;

            PropertyName = field.BindName;
            // The entity's runtime class name becomes the table name in the UPDATE statement.
            EntityType = modelEntity.GetType().Name;
            ValueHandler = new UserDefinedValueHandler<bool?>(SaveEntityProperty);
        }

        Task<int> SaveEntityProperty()
        {
            var updatedValue = Value;
            var punchClock = _model as PunchClock;

            string sql = null;
            string value = null;

            // A punch clock keeps actual-time and order-line field values apart from the general
            // ones. The entity type and the field's table decide which dictionary receives the
            // value.
            var isActualTimePunchClockUdf = UserDefinedFieldHelper.IsActualTimePunchClockUdf(EntityType, Info.UserDefinedTable);
            var isOrderLinePunchClockUdf = UserDefinedFieldHelper.IsOrderLinePunchClockUdf(EntityType, Info.UserDefinedTable);

            // The punch-clock branches also require the model to be a PunchClock. Any other model,
            // or a field in neither punch-clock table, falls through to the general dictionary.
            if (isActualTimePunchClockUdf && punchClock != null)
            {
                punchClock.ActualTimeUserDefinedValues[_bindName] = updatedValue;

                value = punchClock.SerializedActualTimeUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(punchClock.SerializedActualTimeUserDefinedValues)}' = ? WHERE Id = ?";
            }
            else if (isOrderLinePunchClockUdf && punchClock != null)
            {
                punchClock.OrderLineUserDefinedValues[_bindName] = updatedValue;

                value = punchClock.SerializedOrderLineUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(punchClock.SerializedOrderLineUserDefinedValues)}' = ? WHERE Id = ?";
            }
            else
            {
                _model.UserDefinedValuesFromServer[_bindName] = updatedValue;

                value = _model.SerializedUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(_model.SerializedUserDefinedValues)}' = ? WHERE Id = ?";
            }

            // The serialized text and EntityId bind to the two placeholders in that order.
            return DatabaseHelper.Instance.ExecuteAsync(sql, value, EntityId);
        }
    }
}
