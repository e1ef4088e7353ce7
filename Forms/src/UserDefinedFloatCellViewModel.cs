/*
 * Presents a user-defined float field as an editable cell. Its value is parsed from the stored
 * text when the cell is built. Each save writes the nullable float into one of the record's
 * user-defined dictionaries, chosen by record type and table, and then runs an UPDATE of that
 * dictionary's serialized column.
 */
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using ViewModels;

namespace Forms
{
    public class UserDefinedFloatCellViewModel : EntityFloatCellViewModel
    {
        /// <summary>
        /// The record whose dictionaries are updated; its runtime type name is the table in the
        /// SQL.
        /// </summary>
        private readonly ModelEntity _model;
        private readonly string _bindName;

        public UserDefinedFloatCellViewModel(UserDefinedField field, ModelEntity modelEntity) : base(
            Parse(UserDefinedFieldHelper.GetValue(field, modelEntity)), 
            null,
            DependencyManager.GetInfo(x => x.CreateProperty<float?>())
        )
        {
            _model = modelEntity;
            _bindName = field.BindName;
            PropertyName = field.BindName;
            Info.UserDefinedTable = field.TableName;
            Info.UserDefinedType = field.Type;
            Info.UserDefinedFieldId = field.Id;

            EntityType = modelEntity.GetType().Name;
            ValueHandler = new UserDefinedValueHandler<float?>(SaveEntityProperty);
            // The cell is limited to 8 characters of input.
            MaxLength = 8;
        }

        public static float? Parse(string value)
        {
            // TryParse fails on null, empty or non-numeric text, so those inputs all become null.
            // For example, "1e3" parses to 1000, while "x" gives null.
            var returnValue = float.TryParse(value, out float number);

            if (!returnValue)
                return null;

            return number;
        }

        protected Task<int> SaveEntityProperty()
        {
            string serializedDic = null;
            string sql = null;
            // The float? itself goes into the dictionary, so null is stored when the cell is
            // empty.
            var newValue = Value;

            var punchClock = _model as PunchClock;

            var isActualTimePunchClockUdf =
                UserDefinedFieldHelper.IsActualTimePunchClockUdf(EntityType, Info.UserDefinedTable);
            var isOrderLinePunchClockUdf = UserDefinedFieldHelper.IsOrderLinePunchClockUdf(EntityType, Info.UserDefinedTable);

            // The punch-clock dictionaries need both the table check and a PunchClock record;
            // every other case writes the general dictionary.
            if (isActualTimePunchClockUdf && (punchClock != null))
            {
                punchClock.ActualTimeUserDefinedValues[_bindName] = newValue;
                serializedDic = punchClock.SerializedActualTimeUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(PunchClock.SerializedActualTimeUserDefinedValues)}' = ? WHERE Id = ?";
            }
            else if (isOrderLinePunchClockUdf && (punchClock != null))
            {
                punchClock.OrderLineUserDefinedValues[_bindName] = newValue;
                // The serialized text is read after the entry is set, then passed as the first SQL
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
            // Runs the UPDATE with the serialized dictionary and EntityId, returning its int
            // result.
            return DatabaseHelper.Instance.ExecuteAsync(sql, serializedDic, EntityId);
        }
    }
}
