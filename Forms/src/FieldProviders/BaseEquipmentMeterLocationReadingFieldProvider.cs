/*
 * Builds the mobile form cells for one EquipmentMeterLocationReading: a date cell plus read-only
 * latitude and longitude cells, each added only when its visibility setting allows. Access is
 * governed by the rights on EquipmentMeterReading. The cells are created inside a CellProvider
 * property session that is opened for the record's Id and closed before returning.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Providers;
using Forms.ViewModels;
using ViewModels;

namespace Forms.FieldProviders
{
	public class BaseEquipmentMeterLocationReadingFieldProvider : IEquipmentMeterLocationReadingFieldProvider
    {

		public virtual IEnumerable<IPropertyCellViewModel> GetCellViewModels(EquipmentMeterLocationReading obj, List<FieldVisibilitySettings> visibilitySettings)
        {
            var retval = new List<IPropertyCellViewModel>();
		    // Without the view right on meter readings, an empty list is returned before any
		    // session opens.
		    if (!PermissionManager.Instance.HasRight<EquipmentMeterReading>(RightAction.View))
			    return retval;

            // initialize property binding session
            CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(EquipmentMeterLocationReading));

			// The cell is editable with the general edit right, or with the edit-new right only
			// for a record whose Id is negative; only the date cell uses this flag.
			var hasRightToEditEquipmentMeterReading = PermissionManager.Instance.HasRight<EquipmentMeterReading>(RightAction.Edit) ||
									   PermissionManager.Instance.HasRight<EquipmentMeterReading>(RightAction.Edit, RightState.New) &&
									   obj.Id < 0;

            // Null when visibilitySettings is null or has no matching entry; the null value is
            // still passed to GetShowOnMobile, which is called here without an argument.
            var dateMeterReadFVS = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(EquipmentMeterLocationReading) && x.FieldName == nameof(EquipmentMeterLocationReading.DateMeterRead));

            if (dateMeterReadFVS.GetShowOnMobile())
            {
                retval.Add(CellBuilder.Build(dateMeterReadFVS, () => CellProvider.Instance.GetDateTime(nameof(EquipmentMeterLocationReading.DateMeterRead), obj.DateMeterRead), 10, isReadOnly: !hasRightToEditEquipmentMeterReading));
            }

            var latitudeFVS = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(EquipmentMeterLocationReading) && x.FieldName == nameof(EquipmentMeterLocationReading.Latitude));

            if (latitudeFVS.GetShowOnMobile())
            {
                // Latitude and longitude are always read-only, shown as text via ToString, and get
                // no explicit order value, unlike the date cell's 10.
                retval.Add(CellBuilder.Build(latitudeFVS, () => CellProvider.Instance.GetDisplayString(nameof(EquipmentMeterLocationReading.Latitude), obj.Latitude.ToString()), isReadOnly: true));
            }

            var longitudeFVS = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(EquipmentMeterLocationReading) && x.FieldName == nameof(EquipmentMeterLocationReading.Longitude));

            if (longitudeFVS.GetShowOnMobile())
            {
                retval.Add(CellBuilder.Build(longitudeFVS, () => CellProvider.Instance.GetDisplayString(nameof(EquipmentMeterLocationReading.Longitude), obj.Longitude.ToString()), isReadOnly:true));
            }

            CellProvider.Instance.ResetPropertySession();

            return retval;
        }
    }
}
