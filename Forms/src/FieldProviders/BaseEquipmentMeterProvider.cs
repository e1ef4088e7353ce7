/*
 * Builds the mobile form cells for one EquipmentMeter, each gated by a visibility setting found by
 * entity name and field name. Name, number, intervals and the required flag are editable when the
 * user holds the edit rights. Meter type and unit of measure are looked up from the database and
 * shown read-only. All cells are created between opening and resetting the CellProvider property
 * session for the meter's Id.
 */
using Common;
using Common.Database;
using Common.Extensions;
using Common.Models.Generated;
using Forms.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using Common.Helpers;
using Forms.Providers;

namespace Forms.FieldProviders
{
    public class BaseEquipmentMeterProvider : IEquipmentMeterFieldProvider
    {
        private EntityPickerViewModel<MeterType> _meterTypeCell;
        private EntityPickerViewModel<UnitOfMeasure> _uomCell;

        public async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(EquipmentMeter obj, List<FieldVisibilitySettings> visibilitySettings)
        {
            var retval = new List<IPropertyCellViewModel>();
            // The early return happens before the session is opened, so nothing needs resetting.
            if (!PermissionManager.Instance.HasRight<EquipmentMeter>(RightAction.View))
                return retval;

            CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(EquipmentMeter));

            // Editable with the general edit right, or with the edit-new right only while obj.Id
            // is negative.
            var hasRightToEditEquipmentMeter = PermissionManager.Instance.HasRight<EquipmentMeter>(RightAction.Edit) ||
									   PermissionManager.Instance.HasRight<EquipmentMeter>(RightAction.Edit, RightState.New) &&
									   obj.Id < 0;

            var EquipmentMeterNameFVS = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(EquipmentMeter) && x.FieldName == nameof(EquipmentMeter.EquipmentMeterName));

            if (EquipmentMeterNameFVS.GetShowOnMobile())
            {
                // Name is limited to 50 characters with order 10; the number below uses 20
                // characters and order 20.
                retval.Add(CellBuilder.Build(EquipmentMeterNameFVS, () => CellProvider.Instance.GetString(nameof(EquipmentMeter.EquipmentMeterName), obj.EquipmentMeterName, 50), 10, isReadOnly: !hasRightToEditEquipmentMeter));
            }

            var meterTypeFVS = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(EquipmentMeter) && x.FieldName == nameof(EquipmentMeter.MeterType));

            if (meterTypeFVS.GetShowOnMobile())
            {
                // The meter type is fetched only when its cell is visible, and is awaited before
                // the cell is built because the factory lambda reads meterType.Value.
                var meterType = await DM.CDB.GetByIdAsync<MeterType>(obj.MeterTypeId);
                retval.Add(CellBuilder.Build(meterTypeFVS, () => CellProvider.Instance.GetDisplayString(nameof(EquipmentMeter.MeterType), meterType.Value), isReadOnly: true));
            }

            var EquipmentMeterNumberFVS = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(EquipmentMeter) && x.FieldName == nameof(EquipmentMeter.EquipmentMeterNumber));

            if (EquipmentMeterNumberFVS.GetShowOnMobile())
            {
                retval.Add(CellBuilder.Build(EquipmentMeterNumberFVS, () => CellProvider.Instance.GetString(nameof(EquipmentMeter.EquipmentMeterNumber), obj.EquipmentMeterNumber, 20), 20, isReadOnly: !hasRightToEditEquipmentMeter));
            }

            var actionIntervalFVS = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(EquipmentMeter) && x.FieldName == nameof(EquipmentMeter.ActionInterval));

            // Only this lookup passes false to GetShowOnMobile; the other fields call it without
            // an argument.
            if (actionIntervalFVS.GetShowOnMobile(false))
            {
                retval.Add(CellBuilder.Build(actionIntervalFVS, () => CellProvider.Instance.GetInteger(nameof(EquipmentMeter.ActionInterval), obj.ActionInterval), 60, isReadOnly: !hasRightToEditEquipmentMeter));
            }

            var readDaysIntervalFVS = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(EquipmentMeter) && x.FieldName == nameof(EquipmentMeter.ReadDaysInterval));

            if (readDaysIntervalFVS.GetShowOnMobile())
            {
                // The interval cells take orders 60 and 70 and the required flag takes 80, using
                // integer and boolean cell types respectively.
                retval.Add(CellBuilder.Build(readDaysIntervalFVS, () => CellProvider.Instance.GetInteger(nameof(EquipmentMeter.ReadDaysInterval), obj.ReadDaysInterval), 70, isReadOnly: !hasRightToEditEquipmentMeter));
            }

            var requiredFVS = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(EquipmentMeter) && x.FieldName == nameof(EquipmentMeter.Required));

            if (requiredFVS.GetShowOnMobile())
            {
                retval.Add(CellBuilder.Build(requiredFVS, () => CellProvider.Instance.GetBool(nameof(EquipmentMeter.Required), obj.Required, false), 80, isReadOnly: !hasRightToEditEquipmentMeter));
            }

            var uomFVS = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(EquipmentMeter) && x.FieldName == nameof(EquipmentMeter.UnitOfMeasure));

            if (uomFVS.GetShowOnMobile())
            {
                // Unit of measure is loaded by UnitOfMeasureId in the same way as the meter type,
                // only when visible, and shown as read-only text.
                var uom = await DM.CDB.GetByIdAsync<UnitOfMeasure>(obj.UnitOfMeasureId);
                retval.Add(CellBuilder.Build(uomFVS, () => CellProvider.Instance.GetDisplayString(nameof(EquipmentMeter.UnitOfMeasure), uom.Value), isReadOnly:true));
            }

            // Closes the session opened above; an exception from either database lookup skips this
            // call.
            CellProvider.Instance.ResetPropertySession();
            return retval;
        }
    }
}
