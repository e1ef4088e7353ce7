/*
 * Shows a user-defined field's value in a URL cell and writes edits back to the local database.
 * The constructor loads the current value, tags the cell info with the field's table, type and id,
 * and routes saves through SaveEntityProperty. Saving stores the value in one of three
 * dictionaries, then persists that dictionary's serialized text on the entity's row.
 */
using System.Threading.Tasks;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    public class UserDefinedUrlCellViewModel : EntityUrlCellViewModel
    {
        private readonly ModelEntity _model;
        private readonly string _bindName;

        public UserDefinedUrlCellViewModel(UserDefinedField field, ModelEntity modelEntity) :
            base(UserDefinedFieldHelper.GetValue(field, modelEntity), null, DependencyManager.GetInfo<PropertyCellInfo<string>>(x => x.CreateProperty<string>()))
        {
            _model = modelEntity;
            _bindName = field.BindName;
            PropertyName = field.BindName;
            ((IPropertyCellInfo)Info).UserDefinedTable = field.TableName;
            ((IPropertyCellInfo)Info).UserDefinedType = field.Type;
            ((IPropertyCellInfo)Info).UserDefinedFieldId = field.Id;
            // The runtime type name also serves as the table name in the UPDATE statements, so
            // subclasses map to their own tables.
            EntityType = modelEntity.GetType().Name;

            ValueHandler = new UserDefinedValueHandler<string>(SaveEntityProperty);
        }

        protected Task<int> SaveEntityProperty()
        {
            string value = Value;
            PunchClock punchClock = _model as PunchClock;
            string sql = null;
            string serializedValues = null; 

            // Both checks use the entity type name and the field's table name; when both are
            // false, the general dictionary is used.
            bool isActualTimeValue = UserDefinedFieldHelper.IsActualTimePunchClockUdf(EntityType, ((IPropertyCellInfo)Info).UserDefinedTable);
            bool isOrderLineValue = UserDefinedFieldHelper.IsOrderLinePunchClockUdf(EntityType, ((IPropertyCellInfo)Info).UserDefinedTable);

            // A true flag alone is not enough: a model that is not a PunchClock falls through to
            // the general branch.
            if (isActualTimeValue && punchClock != null)
            {
                punchClock.ActualTimeUserDefinedValues[_bindName] = value;
                serializedValues = punchClock.SerializedActualTimeUserDefinedValues;
                // For a PunchClock actual-time field this yields UPDATE 'PunchClock' SET
                // 'SerializedActualTimeUserDefinedValues' = ? WHERE Id = ?.
                sql = $"UPDATE '{EntityType}' SET '{nameof(PunchClock.SerializedActualTimeUserDefinedValues)}' = ? WHERE Id = ?";
            }
            else if (isOrderLineValue && punchClock != null)
            {
                punchClock.OrderLineUserDefinedValues[_bindName] = value;
                serializedValues = punchClock.SerializedOrderLineUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(PunchClock.SerializedOrderLineUserDefinedValues)}' = ? WHERE Id = ?";
            }
            else
            {
                _model.UserDefinedValuesFromServer[_bindName] = value;
                serializedValues = _model.SerializedUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(ModelEntity.SerializedUserDefinedValues)}' = ? WHERE Id = ?";
            }

            // Arguments bind in placeholder order: the serialized text first, then EntityId for
            // the WHERE clause.
            return DatabaseHelper.Instance.ExecuteAsync(sql,
                serializedValues,
                EntityId);

        }

    }
}
