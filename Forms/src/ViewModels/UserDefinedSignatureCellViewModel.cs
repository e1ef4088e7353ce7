/*
 * Binds a user-defined signature field to an entity. The field's stored text is parsed into an
 * optional integer, and a value handler is wired with two callbacks. HandleValueChange records
 * each edit as a local change and may upload it. SaveEntityProperty writes the value into one of
 * the entity's user-defined value dictionaries and persists the matching serialized column with a
 * parameterized SQL update.
 */
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    public class UserDefinedSignatureCellViewModel : EntitySignatureCellViewModel
    {
        readonly string _bindName;
        readonly ModelEntity _model;

        public UserDefinedSignatureCellViewModel(UserDefinedField field, ModelEntity modelEntity) : base(Parse(UserDefinedFieldHelper.GetValue(field, modelEntity)), field.Id)
        {
            _model = modelEntity;
            _bindName = field.BindName;
            PropertyName = field.BindName;
            Info.UserDefinedTable = field.TableName;
            Info.UserDefinedType = field.Type;
            Info.UserDefinedFieldId = field.Id;
            EntityType = modelEntity.GetType().Name;
            // Both callbacks are methods of this instance, so the handler saves and records
            // changes through the model and bind name captured above.
            ValueHandler = new UserDefinedValueHandler<int?, IPropertyCellInfo<int?>>(SaveEntityProperty, HandleValueChange);

        }
    
        public static int? Parse(string value)
        {
            // "42" yields 42; non-numeric text, empty text or null yields null, so an unset field
            // starts with no value.
            if (int.TryParse(value, out int result))
            {
                return result;
            }
            return null;
        }

        protected async Task HandleValueChange(IPropertyCellInfo<int?> info, int? oldValue, int? newValue, bool isRequired)
        {
            if (!ValueHandler.CanPerformPropertyUpdate(info, newValue))
            {
                return;
            }

            // Zero is stored as null unless the field is required, so an optional field clears
            // instead of keeping 0.
            if (newValue == 0 && !Required)
            {
                newValue = null;
            }

            var change = ValueHandler.GenerateLocalChange(info, oldValue, newValue);
            change.ValueType = "UserDefinedType";
            var autoSyncTrigger = await ValueHandler.IsPerformingSync(change, info, newValue);

            var isConnected = ConnectivityHelper.Instance.CanSendAPIRequests;
            if (!isConnected)
            {
                // Offline, the change is saved with ShouldBypassIntegrationEvents turned off;
                // every edit that passes the first check is saved locally, online or not.
                change.ShouldBypassIntegrationEvents = false;
            }

            await DatabaseHelper.Instance.SaveLocalChange(change);

            // Upload happens only when online, AutoPatch is on, the entity has a positive id and
            // IsPerformingSync returned false; otherwise the change stays in the local store.
            if (isConnected && Info.AutoPatch && change.EntityId > 0 && change.HasPositiveId && !autoSyncTrigger)
            {
                await ValueHandler.UploadChange(change);
            }
        }

        protected async Task<int> SaveEntityProperty()
        {
            var value = Value;

            PunchClock punchClockModel = _model as PunchClock;
            string query = null;
            string serializedValues = null;
            const string serializedBindNameActualTimeUserDefinedValues = "SerializedActualTimeUserDefinedValues";
            bool isActualTimePunchClockUdf = UserDefinedFieldHelper.IsActualTimePunchClockUdf(EntityType, Info.UserDefinedTable);

            const string serializedBindNameOrderLineUserDefinedValues = "SerializedOrderLineUserDefinedValues";
            bool isOrderLinePunchClockUdf = UserDefinedFieldHelper.IsOrderLinePunchClockUdf(EntityType, Info.UserDefinedTable);

            // The punch-clock branches need both the table check and a PunchClock model; any other
            // model falls to the general dictionary even when a punch-clock flag is set.
            if (isActualTimePunchClockUdf && punchClockModel != null)
            {
                punchClockModel.ActualTimeUserDefinedValues[_bindName] = value;
                serializedValues = punchClockModel.SerializedActualTimeUserDefinedValues;
                query = $"UPDATE '{EntityType}' SET '{serializedBindNameActualTimeUserDefinedValues}' = ? WHERE Id = ?";
            }
            else if (isOrderLinePunchClockUdf && punchClockModel != null)
            {
                punchClockModel.OrderLineUserDefinedValues[_bindName] = value;
                serializedValues = punchClockModel.SerializedOrderLineUserDefinedValues;
                query = $"UPDATE '{EntityType}' SET '{serializedBindNameOrderLineUserDefinedValues}' = ? WHERE Id = ?";
            }
            else
            {
                const string serializedBindName = "SerializedUserDefinedValues";

                _model.UserDefinedValuesFromServer[_bindName] = value;
                serializedValues = _model.SerializedUserDefinedValues;
                query = $"UPDATE '{EntityType}' SET '{serializedBindName}' = ? WHERE Id = ?";
            }

            // Parameters bind in order: the serialized text fills the first ? and EntityId fills
            // the Id; the result of ExecuteAsync is returned unchanged.
            return await DatabaseHelper.Instance.ExecuteAsync(query, serializedValues, EntityId);
        }
    }
}
