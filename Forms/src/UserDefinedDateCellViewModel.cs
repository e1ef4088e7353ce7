/*
 * Date cell for a user-defined field. Parse turns the stored text into a UTC date, and Unparse
 * turns a DateTime? back into text in the app's date format. Both constructors install a handler
 * that calls SaveEntityProperty. It writes the text into the matching user-defined dictionary of
 * the entity and stores that dictionary's serialized text in its column. The value-only
 * constructor sets no model, so its saves return zero and touch no database.
 */
using System;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Pelravel.MobileServices;
using ViewModels;
using ViewModels.Extensions;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms
{
    /// <summary>
    /// Date user-defined field. Values are stored as text in StandardPELRAVELDateTimeFormat and
    /// saved the same way as the yes/no cell.
    /// </summary>
    public class UserDefinedDateCellViewModel : EntityDateCellViewModel
    {
        readonly ModelEntity _model;
        readonly string _bindName;

        public UserDefinedDateCellViewModel(UserDefinedField field, ModelEntity modelEntity) : base(Parse(UserDefinedFieldHelper.GetValue(field, modelEntity)), null, DependencyManager.GetInfo<PropertyCellInfo<DateTime?>>(x => x.CreateProperty<DateTime?>()))
        {
            _model = modelEntity;
            _bindName = field.BindName;

            PropertyName = field.BindName;
            Info.UserDefinedTable = field.TableName;
            Info.UserDefinedType = field.Type;
            Info.UserDefinedFieldId = field.Id;
            EntityType = modelEntity.GetType().Name;
            ValueHandler = CreateHandler();
        }

        /// <summary>
        /// Null or unparseable text gives null. The exact app format in the current culture is
        /// tried first, then a general parse.
        /// </summary>
        public static DateTime? Parse(string value)
        {
            if (value == null) return null;
            // The fallback TryParse overwrites result, so only the value from the parse that
            // succeeded reaches the return.
            var isSuccessful = DateTime.TryParseExact(value, CrossGlobalization.Current.StandardPELRAVELDateTimeFormat, CrossGlobalization.Current.CurrentCultureInfo, System.Globalization.DateTimeStyles.None, out var result);

            if (!isSuccessful)
                isSuccessful = DateTime.TryParse(value, out result);

            if (!isSuccessful)
                return null;

            // The parsed value is relabeled as UTC without shifting its clock time, and the time
            // of day is dropped; text that parses to 14:30 gives that same day at 00:00 with Kind
            // Utc.
            return DateTime.SpecifyKind(result, DateTimeKind.Utc).Date;
        }

        /// <summary>
        /// Builds a cell from a value alone: _model stays null, and the valueHandler argument goes
        /// to the base but is then replaced.
        /// </summary>
        public UserDefinedDateCellViewModel(DateTime? value, IValueHandler<DateTime?> valueHandler = null) : base(value, valueHandler, DependencyManager.GetInfo<PropertyCellInfo<DateTime?>>(x => x.CreateProperty<DateTime?>()))
        {
            ValueHandler = CreateHandler();
        }

        UserDefinedValueHandler<DateTime?> CreateHandler()
        {
            return new UserDefinedValueHandler<DateTime?>(SaveEntityProperty);
        }

        public static string Unparse(DateTime? value)
        {
            // A null value, or one whose Kind is Unspecified, is saved as null, so a date must be
            // marked Local or Utc to be kept as text.
            if (!value.HasValue || value.Value.Kind == DateTimeKind.Unspecified)
                return null;

            // Written in the exact format that Parse tries first, so the saved text can be read
            // back.
            return value.LocalToUtc().ToString(CrossGlobalization.Current.StandardPELRAVELDateTimeFormat);
        }

        protected Task<int> SaveEntityProperty()
        {
            // A cell built without a model has nothing to write to.
            if (_model == null)
                return Task.FromResult(0);

            // Date values that Unparse rejects are stored as null in the dictionary.
            var updatedValue = Unparse(Value);
            var punchClock = _model as PunchClock;

            string sql = null;
            string value = null;

            var isActualTimePunchClockUdf = UserDefinedFieldHelper.IsActualTimePunchClockUdf(EntityType, Info.UserDefinedTable);
            var isOrderLinePunchClockUdf = UserDefinedFieldHelper.IsOrderLinePunchClockUdf(EntityType, Info.UserDefinedTable);

            // The dictionary is chosen as in the yes/no cell: the punch-clock actual-time or
            // order-line values apply only when the model is a PunchClock, and everything else
            // uses the general values.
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
