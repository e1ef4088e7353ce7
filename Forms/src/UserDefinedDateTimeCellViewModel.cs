/*
 * Presents a user-defined date-time field of a record as an editable cell. The stored text is
 * parsed into a DateTime? when the cell is built. Each save formats the value back to text, writes
 * it into one of the record's user-defined value dictionaries, and updates that dictionary's
 * serialized column in the database. The constructor points the value handler at
 * SaveEntityProperty, so every save from the base cell runs the branch choice and the UPDATE
 * below.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Pelravel.MobileServices;
using ViewModels;
using ViewModels.Extensions;

namespace Forms
{
    public class UserDefinedDateTimeCellViewModel : EntityDateTimeCellViewModel
    {
        /// <summary>
        /// The record whose dictionaries are written; its runtime type name also becomes
        /// EntityType, which is the table named in the UPDATE.
        /// </summary>
        private readonly ModelEntity _model;
        private readonly string _bindName;

        public UserDefinedDateTimeCellViewModel(UserDefinedField field, ModelEntity modelEntity) : base(
            Parse(UserDefinedFieldHelper.GetValue(field, modelEntity)),
            null,
            DependencyManager.GetInfo(x => x.CreateProperty<DateTime?>()))
        {
            _model = modelEntity;
            _bindName = field.BindName;
            PropertyName = field.BindName;
            Info.UserDefinedTable = field.TableName;
            Info.UserDefinedType = field.Type;
            Info.UserDefinedFieldId = field.Id;

            EntityType = modelEntity.GetType().Name;
            ValueHandler = new UserDefinedValueHandler<DateTime?>(SaveEntityProperty);
        }

        public static DateTime? Parse(string value)
        {
            if (value == null)
                return null;

            // The fixed app format is tried first; culture-dependent parsing is only the fallback
            // when that fails.
            var returnValue = DateTime.TryParseExact(value,
                CrossGlobalization.Current.StandardPELRAVELDateTimeFormat, CrossGlobalization.Current.CurrentCultureInfo,
                DateTimeStyles.None, out var date);

            if (!returnValue)
                returnValue = DateTime.TryParse(value, out date);

            if (!returnValue)
                return null;

            // SpecifyKind only relabels the parsed time as UTC and does not shift its hours.
            // Because of that Utc kind, Unparse never treats a parsed value as Unspecified.
            return DateTime.SpecifyKind(date, DateTimeKind.Utc);
        }

        public static string Unparse(DateTime? value)
        {
            // A value whose Kind is Unspecified is written as null, the same as having no value.
            if (value is null || value.Value.Kind == DateTimeKind.Unspecified)
                return null;

            return value.LocalToUtc()
                .ToString(CrossGlobalization.Current.StandardPELRAVELDateTimeFormat);
        }

        protected Task<int> SaveEntityProperty()
        {
            string serializedDic = null;
            string sql = null;
            // Unlike the numeric cells, this cell stores the formatted text in the dictionary, not
            // the DateTime? itself.
            var newValue = Unparse(Value);

            var punchClock = _model as PunchClock;

            var isActualTimePunchClockUdf =
                UserDefinedFieldHelper.IsActualTimePunchClockUdf(EntityType, Info.UserDefinedTable);
            var isOrderLinePunchClockUdf = UserDefinedFieldHelper.IsOrderLinePunchClockUdf(EntityType, Info.UserDefinedTable);

            // The punch-clock dictionaries are used only when the record really is a PunchClock;
            // any other record falls through to the general dictionary, even when the table check
            // is true.
            if (isActualTimePunchClockUdf && (punchClock != null))
            {
                punchClock.ActualTimeUserDefinedValues[_bindName] = newValue;
                // The serialized text is read only after the dictionary entry has been set.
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
            // Table and column names go into the SQL text, while the serialized dictionary and
            // EntityId fill the two ? parameters in that order.
            return DatabaseHelper.Instance.ExecuteAsync(sql, serializedDic, EntityId);
        }
    }
}
