/*
 * Presents a user-defined integer field as an editable cell. It parses the stored text in the
 * constructor, and SaveEntityProperty puts the int? into the user-defined dictionary that fits the
 * record and its table. It then writes that dictionary's serialized form back with one UPDATE.
 */
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using ViewModels;

namespace Forms
{
    public class UserDefinedIntegerCellViewModel : EntityIntegerCellViewModel
    {
        /// <summary>
        /// The record holding the dictionaries; its runtime type name is the table used in the SQL.
        /// </summary>
        private readonly ModelEntity _model;
        private readonly string _bindName;

        public UserDefinedIntegerCellViewModel(UserDefinedField field, ModelEntity modelEntity) : base(
            Parse(UserDefinedFieldHelper.GetValue(field, modelEntity)), 
            null,
            DependencyManager.GetInfo(x => x.CreateProperty<int?>())
        )
        {
            _model = modelEntity;
            _bindName = field.BindName;
            PropertyName = field.BindName;
            Info.UserDefinedTable = field.TableName;
            Info.UserDefinedType = field.Type;
            Info.UserDefinedFieldId = field.Id;

            EntityType = modelEntity.GetType().Name;
            // The cell's saves run SaveEntityProperty rather than the handler's default save.
            ValueHandler = new UserDefinedValueHandler<int?>(SaveEntityProperty);
        }

        public static int? Parse(string value)
        {
            // Text that is not a whole number or does not fit an int fails. For example, "12.5"
            // and "2147483648" both give null, while "42" gives 42.
            var returnValue = int.TryParse(value, out int number);

            if (!returnValue)
                return null;

            return number;
        }

        protected Task<int> SaveEntityProperty()
        {
            string serializedDic = null;
            string sql = null;
            // The int? itself is stored, not its text.
            var newValue = Value;

            var punchClock = _model as PunchClock;

            var isActualTimePunchClockUdf =
                UserDefinedFieldHelper.IsActualTimePunchClockUdf(EntityType, Info.UserDefinedTable);
            var isOrderLinePunchClockUdf = UserDefinedFieldHelper.IsOrderLinePunchClockUdf(EntityType, Info.UserDefinedTable);

            // A punch-clock table counts only when the record is a PunchClock; any other record
            // writes the general dictionary.
            if (isActualTimePunchClockUdf && (punchClock != null))
            {
                punchClock.ActualTimeUserDefinedValues[_bindName] = newValue;
                serializedDic = punchClock.SerializedActualTimeUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(PunchClock.SerializedActualTimeUserDefinedValues)}' = ? WHERE Id = ?";
            }
            else if (isOrderLinePunchClockUdf && (punchClock != null))
            {
                punchClock.OrderLineUserDefinedValues[_bindName] = newValue;
                serializedDic = punchClock.SerializedOrderLineUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(PunchClock.SerializedOrderLineUserDefinedValues)}' = ? WHERE Id = ?";
            }
            else
            {
                _model.UserDefinedValuesFromServer[_bindName] = newValue;
                serializedDic = _model.SerializedUserDefinedValues;
                sql = $"UPDATE '{EntityType}' SET '{nameof(ModelEntity.SerializedUserDefinedValues)}' = ? WHERE Id = ?";
            }
            // Executes the UPDATE with the serialized dictionary and EntityId as parameters,
            // returning the int result.
            return DatabaseHelper.Instance.ExecuteAsync(sql, serializedDic, EntityId);
        }
    }
}
